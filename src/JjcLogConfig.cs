using System;
using ProtoBuf;

namespace Data.Scripts.Net
{
    /// <summary>
    /// 竞技场战报: one challenge between two roles.
    /// </summary>
    [ProtoContract]
    public class JjcLogConfig
    {
        /// <summary>
        /// 挑战方的角色id
        /// </summary>
        [ProtoMember(1)]
        public string FromPlayerId;

        /// <summary>
        /// 挑战方昵称
        /// </summary>
        [ProtoMember(2)]
        public string Nick;

        /// <summary>
        /// 挑战方头像卡牌
        /// </summary>
        [ProtoMember(3)]
        public HeroSimpleConfig HeadCard;

        /// <summary>
        /// 被挑战方昵称
        /// </summary>
        [ProtoMember(4)]
        public string ToNick;

        /// <summary>
        /// 被挑战方头像卡牌
        /// </summary>
        [ProtoMember(5)]
        public HeroSimpleConfig ToHeadCard;

        /// <summary>
        /// 1 挑战方胜利
        /// </summary>
        [ProtoMember(6)]
        public int winNum;

        /// <summary>
        /// 时间 (UTC)
        /// </summary>
        [ProtoMember(7)]
        public DateTime InsertDate;
    }
}
