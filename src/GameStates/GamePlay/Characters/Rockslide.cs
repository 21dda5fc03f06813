/*
 * Defines the Rockslide fighter by loading its sprite sheets and building one animation per move
 * for the Character base class. Every texture is loaded at a fixed size into the managed pool,
 * with point filtering and black as the colour key, so black pixels become transparent. File paths
 * are relative to the working directory. Walk, idle and back are created with the loop flag set;
 * the attacks and block are created without it.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace SydaTro.GameStates.GamePlay.Characters
{
    class Rockslide : Character
    {
        /// <summary>
        /// Frame size shared by every animation below. Each sheet's width and height are multiples
        /// of it.
        /// </summary>
        private int frame_width = 300;
        private int frame_height = 300;

        /// <summary>
        /// The victory image goes straight to the base constructor. It is the only texture loaded
        /// at a size that is not a multiple of the frame size, 327 by 377.
        /// </summary>
        public Rockslide(GameReference gr, bool flipCharacter)
            : base(gr, "Rockslide", TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\Victory.png", 327, 377, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb()), flipCharacter, 16, 5, 10, 20, 35)
          
        {
            Health = 600;      
            // fullHealth keeps the starting 600 so that later health values can be compared
            // against it.
            fullHealth = Health;
            // With 300 by 300 frames, an 1800 by 300 sheet like this one holds 6 cells in one row.
            // The 1800 by 600 attack sheets hold 12 cells in two rows, and the 1500 by 300 sheets
            // hold five.
            Texture walk = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\walk.png", 1800, 300, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_walk = new MoveAnimation(true, walk, frame_width, frame_height, 5, 6, 60);


            Texture idle = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\idle.png", 1500, 300, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_idle = new MoveAnimation(true, idle, frame_width, frame_height, 4, 5, 100);


            Texture back = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\back.png", 1800, 300, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
             m_back = new MoveAnimation(true, back, frame_width, frame_height, 5, 6, 60);


            Texture rightKick = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\rightkick.png", 1800, 600, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_rkick = new MoveAnimation(false, rightKick, frame_width, frame_height, 7, 6, 60);

            Texture leftKick = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\leftkick.png", 1800, 600, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_lkick = new MoveAnimation(false, leftKick, frame_width, frame_height, 10, 6, 45);


            Texture rightPunch = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\rightpunch.png", 1800, 600, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_rpunch = new MoveAnimation(false, rightPunch, frame_width, frame_height, 6, 6, 65);


            Texture leftPunch = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\leftpunch.png", 1500, 300, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_lpunch = new MoveAnimation(false, leftPunch, frame_width, frame_height, 4, 6, 80);


            Texture block = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Characters\\Rockslide\\block.png", 1500, 300, 1,0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            m_block = new MoveAnimation(false, block, frame_width, frame_height,  4, 5, 100);
           

        }
    }
}
