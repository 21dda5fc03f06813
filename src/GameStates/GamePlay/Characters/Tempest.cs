/*
 * Defines the Tempest character: it passes a name, a 327×377 victory texture, the flip flag and
 * five numbers to Character, then sets its health and animations. Each animation's sprite sheet is
 * loaded with black as the transparent colour key. Each sheet is then wrapped in a MoveAnimation
 * with 300×300 frames, and every sheet size is a multiple of 300. The walk and back sheets are
 * 1800×1200, a 6×4 grid, and the rest are 1200×300, a 4×1 strip.
 */
using SydaTro.GameStates.GamePlay;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;


namespace SydaTro.GameStates.GamePlay.Characters
{
    class Tempest : Character
    {
        /// <summary>
        /// Frame size shared by every animation; a sheet whose size is not a multiple of these
        /// would not divide into whole frames.
        /// </summary>
        int frame_width = 300;
        int frame_height = 300;

        public Tempest(GameReference gr,bool flipCharacter)
            : base(gr, "Tempest", TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\Victory.png"
                , 327, 377, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb()), flipCharacter, 16, 10, 10, 10, 15)
        {
            //Set Player Health to be 500
            Health = 500;
            // fullHealth takes the starting Health of 500.
            fullHealth = Health;

            Texture walk = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\walk.png"
                , 1800, 1200, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            // Walk, idle and back pass true as the first argument, while the kick, punch and block
            // animations pass false; the numbers after the frame size also differ per move.
            m_walk = new MoveAnimation(true, walk, frame_width, frame_height, 18, 6, 50);

            Texture idle = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\idle.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_idle = new MoveAnimation(true, idle, frame_width, frame_height, 3, 6, 200);

            Texture back = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\back.png"
                , 1800, 1200, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_back = new MoveAnimation(true, back, frame_width, frame_height, 18, 6, 50);

            Texture rightKick = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\rightkick.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_rkick = new MoveAnimation(false, rightKick, frame_width, frame_height, 3, 6, 100);

            Texture leftKick = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\leftkick.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_lkick = new MoveAnimation(false, leftKick, frame_width, frame_height, 3, 6, 100);

            Texture rightPunch = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\rightpunch.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_rpunch = new MoveAnimation(false, rightPunch, frame_width, frame_height, 3, 6, 55);

            Texture leftPunch = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\leftpunch.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            m_lpunch = new MoveAnimation(false, leftPunch, frame_width, frame_height, 3, 6, 55);

            Texture blocking = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Tempest\\block.png"
                , 1200, 300, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
            // Block passes 4 as its second count, where the other animations pass 6.
            m_block = new MoveAnimation(false, blocking, frame_width, frame_height, 3, 4, 120);
        }
    }
}
