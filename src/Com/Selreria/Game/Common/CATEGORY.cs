namespace Com.Selreria.Game.Common
{
    // 퀴즈 카테고리 (이름에서 파싱)
    public enum CATEGORY
    {
        EDU,
        ENT,
        GNK,
        SOC,
        SPO
    }
}
