/*
 * Provides the Volcanus level's textures and player height. The constructor loads three 1024×768
 * textures, the overlay, star scroll and background, and the properties return them unchanged. The
 * overlay and stars use a format with alpha and black as the transparent colour key, while the
 * background has no alpha channel.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace SydaTro.GameStates.GamePlay.GameLevels
{
    class Volcanus : IGameLevel
    {
        Texture over;
        Texture stars;
        Texture bg;

        public Volcanus(GameReference gr)
        {
            over = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Levels\\Volcanus\\Overlay.png"
                , 1024, 768, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());

            stars = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Levels\\Volcanus\\StarScroll.png"
                 , 1024, 768, 1, 0, Microsoft.DirectX.Direct3D.Format.A8R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());

            // R8G8B8 has no alpha channel, unlike the A8R8G8B8 overlay and star textures.
            bg = TextureLoader.FromFile(gr.device, "..\\..\\Graphics\\Levels\\Volcanus\\Background.png"
                , 1024, 768, 1, 0, Microsoft.DirectX.Direct3D.Format.R8G8B8, Pool.Default, Filter.Default, Filter.Default, Color.Black.ToArgb());
          
            }

        /// <summary>
        /// Returns how high the player is off the ground
        /// </summary>
        public int PlayerHeight
        {
            // A fixed −320 for this level; it does not depend on any loaded texture.
            get { return -320; }
        }

        public Texture Over
        {
            get { return over; }

        }

        
        public Texture Stars
        {
            get
            {
                return stars;
            }

        }
        /// <summary>
        /// Used to return the Background texture
        /// </summary>
        public Microsoft.DirectX.Direct3D.Texture Background
        {
            get { return bg; }
        }

    }
}
