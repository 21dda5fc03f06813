/*
 * Describes a fight level: a player height and three textures, named Background, Stars and Over.
 */
namespace SydaTro.GameStates.GamePlay.GameLevels
{
    public interface IGameLevel
    {
        int PlayerHeight { get;  }

        Microsoft.DirectX.Direct3D.Texture Over { get; }
        Microsoft.DirectX.Direct3D.Texture Stars { get; }
        Microsoft.DirectX.Direct3D.Texture Background { get; }
    }
}
