using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace SydaTro.GameStates
{
    /// <summary>
    /// The loading screen of the game
    /// </summary>
    public class GameLoad : IGameState
    {
        /// <summary>
        /// Initial state: creates the device, loads the main menu and then hands over.
        /// </summary>
        GameForm gf;
        Device device;
        GameReference gr;
        IGameState ng;
        bool _isChangingState;

        public Device gameDevice
        {
            get
            {
                return device;
            }
        }

        public GameLoad(GameForm gf) {
           this.gf = gf;
        }

        public void ChangeState(IGameState ns)
        {
            ng = ns;            
            _isChangingState = true;
        }

        public void Load()
        {
            InitializeGraphics();            
            gr = new GameReference(device, gf);
            // The menu is loaded here, before the switch, so it is ready when Render swaps states.
            ng = new GameMenus.MainMenu(gr);
            ng.Load();
            _isChangingState = true;
        }

        public void Update()
        {

        }

        /// <summary>
        /// Switches to the next state once everything is loaded
        /// </summary>
        public void Render()
        {
            if (_isChangingState)
            {
                // The state switches only once gr.loaded is enabled; until then Render keeps
                // waiting.
                lock (gr.loaded)
                {
                    if (gr.loaded.Enabled)
                    {
                        gf.gs = ng;
                    }
                }
            }
        }

        public void Input(InputMethod im, EventArgs e)
        {

        }

        /// <summary>
        /// Initializes Graphics.
        /// </summary>
        private void InitializeGraphics()
        {
            try
            {
                //Now let's setup our presentation parameters
                PresentParameters pp = new PresentParameters();
                pp.Windowed = true;
                pp.SwapEffect = SwapEffect.Discard;
                // Unknown takes the current display format, as a windowed device requires.
                pp.BackBufferFormat = Format.Unknown;
                //ALlow us to use a depth buffer
                pp.AutoDepthStencilFormat = DepthFormat.D16;
                pp.EnableAutoDepthStencil = true;

                //Start with Software Vertex Processing
                int adapterOrdinal = Manager.Adapters.Default.Adapter;
                // Software vertex processing is the fallback when hardware transform and lighting
                // is unavailable.
                CreateFlags createFlags = CreateFlags.SoftwareVertexProcessing;
                //Check our capabilities to see if we qualify for Hardware Vertex Processing
                Caps caps = Manager.GetDeviceCaps(adapterOrdinal, DeviceType.Hardware);
                DeviceCaps dc = caps.DeviceCaps;
                if (dc.SupportsHardwareTransformAndLight)
                    createFlags = CreateFlags.HardwareVertexProcessing;

                //Use a pure device if supported
                if (caps.DeviceCaps.SupportsPureDevice)
                {
                    // A pure device is requested only when supported, added on top of the chosen
                    // flags.
                    createFlags |= CreateFlags.PureDevice;
                }

                //Everything checks out - create a simple, windowed device.
                device = new Device(0, DeviceType.Hardware,
                    gf, createFlags, pp);
                // Returns early when no lights are supported.
                if (device.DeviceCaps.MaxActiveLights == 0)
                {
                    return;
                }

            }
            catch (DirectXException)
            {
            }
        }    
    }
}
