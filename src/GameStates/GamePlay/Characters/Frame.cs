/*
 * Holds a texture together with a rectangle, and both can be read and replaced through properties.
 */
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace SydaTro.GameStates.GamePlay.Characters
{
    public class Frame
    {
        private Texture texture;
        private Rectangle rectangle;

        public Frame(Texture Texture, Rectangle Rectangle)
        {
            texture = Texture;
            rectangle = Rectangle;

        }
        public Texture Texture
        {
            set { texture = value; }
            get { return texture; }
        }
        public Rectangle Rectangle
        {
            set { rectangle = value; }
            get { return rectangle; }
        }
    }
}
