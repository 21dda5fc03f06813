/*
 * Loads the Cataclysm level's overlay, star and background textures at 1024 x 768 in the
 * constructor, with black as the colour key. The background is loaded as R8G8B8, without an alpha
 * channel. The class exposes the textures along with a fixed player height of -200, which
 * CharSelect's Transition assigns to both players' CurrentY.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;


namespace SydaTro.GameStates.GamePlay.GameLevels
{
    class Cataclysm:IGameLevel
    {
        private Texture over, stars,bg;

        public Cataclysm(GameReference gr)
        {
            over = TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\Cataclysm\Overlay.png", 1024, 768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            stars = TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\Cataclysm\StarScroll.png", 1024, 768, 1, 0, Format.A8R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());
            bg = TextureLoader.FromFile(gr.device, @"..\..\Graphics\Levels\Cataclysm\Background.png", 1024, 768, 1, 0, Format.R8G8B8, Pool.Managed, Filter.Point, Filter.Point, Color.Black.ToArgb());

        }


        public int PlayerHeight
        {
            get { return -200; }
        }


        public Texture Over
        {
            get { return over; }
        }


        public Texture Stars
        {
            get { return stars; }
        }


        public Texture Background
        {
            get { return bg; }
        }
    }
}
