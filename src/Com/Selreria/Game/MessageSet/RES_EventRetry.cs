
namespace Com.Selreria.Game.MessageSet
{
    public class RES_EventRetry : RES_BaseMessage
    {
        /// <summary>
        /// A free string, not an enum, so values outside its note are not rejected here.
        /// </summary>
        public string result;          // 재도전 가능 여부(initial-처음입장, success-재도전 성공, cancel-재도전 취소, vitamin-재도전시 비타민 구매 필요, gold-재도전시 골드 구매 필요, coupon-재도전 & 고급 재도전시 쿠폰 필요, lackCoupon-쿠폰이 부족하여 실패, ad-광고 재생, adCancel-광고 재생이 실패하였거나 취소, gameover-사용가능한 재도전기회 횟수가 모두 차감),
    }
}
