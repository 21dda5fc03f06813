/*
 * Each method builds a target state on the given GameReference and loads it. It then passes the
 * state to the current state's ChangeState, whose Update performs the actual swap. Load runs
 * before ChangeState, so the new state is already loaded when it is handed over.
 */
using SydaTro.GameStates.GamePlay;
using SydaTro.GameStates.GameMenus;
using Microsoft.DirectX.Direct3D;

namespace SydaTro.GameStates
{
    public static class Transition
    {
        /// <summary>
        /// The caller's reference is passed straight through, so Update in the current state waits
        /// on that reference's loaded flag.
        /// </summary>
        public static void LoadStory(IGameState gs, GameReference gr)
        {
            IGameState ng = new Story(gr);
            ng.Load();
            gs.ChangeState(ng);
        }

        public static void LoadCharSelection(IGameState gs, GameReference gr)
        {
            IGameState ng = new CharSelect(gr);
            ng.Load();
            gs.ChangeState(ng);
        }

        public static void LoadHowTo(IGameState gs, GameReference gr)
        {
            IGameState ng = new HowToPlay(gr);
            ng.Load();
            gs.ChangeState(ng);
        }
        public static void LoadGame(IGameState gs, GameReference gr)
        {
            IGameState ng = new GamePlay.GamePlay(gr);
            ng.Load();
            gs.ChangeState(ng);
        }
        
        public static void LoadMenu(IGameState gs, GameReference gr)
        {
            IGameState ng = new MainMenu(gr);
            ng.Load();
            gs.ChangeState(ng);
        }

        public static void QuitGame(IGameState gs, GameReference gr)
        {
            IGameState ng = new Quit(gr); //loads quit screen
            ng.Load();
            gs.ChangeState(ng);
        }
        /// <summary>
        /// LoadCredits takes us from current state to credit state
        /// </summary>
        /// <param name="gs">The current state</param>
        /// <param name="gr">The gamereference</param>
        public static void LoadCredits(IGameState gs, GameReference gr)
        {
            IGameState ng = new Credits(gr);
            ng.Load();
            gs.ChangeState(ng);
        }
    }
}
