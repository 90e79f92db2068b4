namespace Com.Selreria.Game.MessageSet
{
    public class RES_RetryAD : RES_BaseMessage
    {
        /// <summary>
        /// An int count, held beside the free-string result.
        /// </summary>
        public int retryAdCount;      // 보여줘야할 광고 횟수
        public string result;          // 재도전 가능 여부(initial-처음입장, success-재도전 성공, cancel-재도전 취소, vitamin-재도전시 비타민 구매 필요, coupon-재도전시 쿠폰 필요, ad-광고 재생, adCancel-광고 재생이 실패하였거나 취소)
    }
}
