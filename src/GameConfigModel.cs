/*
 * Shape of the config response that HandleFightWindow.WaimaiConfig reads to set toast counts and
 * pick tile and customer rules for the current gameNum.
 */
using System.Collections.Generic;
// 接口返回数据
public class GameConfigModel
{
    public WaimaiConfig waimaiConfig;
    public int gameNum; // 总赛数
    [System.Serializable]
    public class WaimaiConfig
    {
        /// <summary>
        /// Scanned in order: the first rule with num at least gameNum wins, so list order matters.
        /// </summary>
        public List<DishesRule> dishesRule; // 掉落金币规则
        public List<CustomerRule> customerRule; // 顾客出现规则
        public int surpriseRed; // 神秘礼物出现规则
        public int clearRed;  // 消除红包规则
        public int redFullCount;
        public int passRewardCount;
        public int godShowTime;
        public int screenAd;
    }
}
