namespace Com.Selreria.Game.Common
{
    // 캐릭터(Spine) 애니메이션 이름
    public enum CHARACTER_ANIMATION
    {
        idle,
        hi,
        win,
        lost
    }
}
