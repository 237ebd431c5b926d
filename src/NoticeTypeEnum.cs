namespace Sollavio.Util
{
    /// <summary>
    /// 推送通知类型: the index of an entry in DataHeader.noticeTypeList (0 = nothing new). Each value is
    /// also the MainSceneManager.HasNews key of the red dot it lights, the same key NoviceGuideUIType
    /// gives that UI, e.g. HasNews[30] for the invasion event; indexes 8 to 29 light nothing here.
    /// </summary>
    public enum NoticeTypeEnum
    {
        Mail = 0,
        Active = 1,
        CheckOut = 2,
        /// <summary>
        /// Arena record: someone has challenged the role
        /// </summary>
        Enemy = 3,
        Friend = 4,
        Revenge = 5,
        Task = 6,
        HasEnemy = 7,
        /// <summary>
        /// The invasion event is open
        /// </summary>
        NanManIcon = 30,
        /// <summary>
        /// Level rewards
        /// </summary>
        GradeTask = 31,
        TotalChargeTask = 32,
        SingleChargeTask = 33,
        /// <summary>
        /// Stamina rewards
        /// </summary>
        ManualTask = 34,
        SevenTask = 35,
        FirstCharge = 36,
        WishTree = 37,
        StartSeven = 38,
        FlashSales = 39,
        ShowSevenTask = 40,
        DurationAct = 41,
    }
}
