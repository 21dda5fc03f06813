// Stand-in for Managed DirectX 1.1, Microsoft.DirectX.Direct3D. No renderer can be had here: the
// device, sprites and fonts draw nothing. Textures are loaded from their image files, so a missing
// or unreadable file fails as it would on the real loader, and fonts measure text with GDI.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum SwapEffect { Discard }
    public enum Format { Unknown, R8G8B8, A8R8G8B8 }
    public enum DepthFormat { D16 }
    public enum DeviceType { Hardware }
    public enum Usage { None }
    public enum Pool { Default, Managed }
    public enum Filter { Default, Point, Linear }
    public enum DrawTextFormat { None }

    [Flags]
    public enum CreateFlags { PureDevice = 0x10, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }

    [Flags]
    public enum ClearFlags { Target = 1, ZBuffer = 2 }

    [Flags]
    public enum SpriteFlags { AlphaBlend = 0x10 }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public Format BackBufferFormat;
        public DepthFormat AutoDepthStencilFormat;
        public bool EnableAutoDepthStencil;
    }

    /// <summary>
    /// The stand-in has no hardware, so it offers no hardware processing and no lights.
    /// </summary>
    public struct DeviceCaps
    {
        public bool SupportsHardwareTransformAndLight;
        public bool SupportsPureDevice;
    }

    public struct Caps
    {
        public DeviceCaps DeviceCaps;
        public int MaxActiveLights;
    }

    public class AdapterInformation
    {
        public int Adapter
        {
            get { return 0; }
        }
    }

    public class AdapterListCollection
    {
        public AdapterInformation Default
        {
            get { return new AdapterInformation(); }
        }
    }

    public static class Manager
    {
        public static AdapterListCollection Adapters
        {
            get { return new AdapterListCollection(); }
        }

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps();
        }
    }

    public class Device
    {
        /// <summary>
        /// Takes any window and parameters and builds nothing, so creation never fails here. The
        /// real constructor throws when the device can't be created.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
        }

        public Caps DeviceCaps
        {
            get { return new Caps(); }
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Present()
        {
        }
    }

    public class Texture
    {
        internal Texture()
        {
        }
    }

    public static class TextureLoader
    {
        /// <summary>
        /// Every argument except the file name is ignored, and the returned Texture holds no image.
        /// The real loader builds a texture from the file with the given size, format, pool,
        /// filters and color key.
        /// </summary>
        public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            // Read through a stream, so the file name goes through the runtime's path handling.
            using (Stream stream = File.OpenRead(srcFile))
            using (Image.FromStream(stream))
            {
            }
            return new Texture();
        }
    }

    public class Sprite : IDisposable
    {
        public Sprite(Device device)
        {
        }

        public Matrix Transform { get; set; }

        public void Begin(SpriteFlags flags)
        {
        }

        public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, Color color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Font
    {
        private System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            this.font = font;
        }

        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format, Color color)
        {
            return new Rectangle(Point.Empty, TextRenderer.MeasureText(text, font));
        }

        public void DrawText(Sprite sprite, string text, Point pos, Color color)
        {
        }
    }
}
