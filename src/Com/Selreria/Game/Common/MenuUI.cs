namespace Com.Selreria.Game.Common
{
    // 로비 New 표시 (LobbyManager.NewObject 인덱스)
    public enum MenuUI
    {
        NewMessage,
        NewFriend,
        NewGift
    }
}
