/// <summary>
/// Maps the two app scenes onto the GameDefine scene constants.
/// </summary>
public enum EAppScene
{
    LobbyScene = GameDefine.LOBBY_SCENE,
    GameScene = GameDefine.GAME_SCENE
}
