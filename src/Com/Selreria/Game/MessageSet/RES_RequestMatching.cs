using UnityEngine;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet {
    public class RES_RequestMatching : RES_BaseMessage {
        public bool isMatching;     // 실시간 매칭 가능 여부

        public string result;       // 매칭 결과

        /// <summary>
        /// Same name and type as the field REQ_RequestMatching presets to "REQ".
        /// </summary>
        public string requestType;  // 요청 타입
    }
}
