// Stand-in for the game's server: the in-memory state of one started server (its users and their game data).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIn
{
    internal class State
    {
        public readonly Random Rng = new Random();
        public readonly Dictionary<string, User> ByToken = new Dictionary<string, User>();
        public readonly Dictionary<string, User> ByOpenid = new Dictionary<string, User>();
        public int NextUid = 100001;
        public int GroupMsgId;
        //广告配置与上报的eCPM
        public int AdEcpm = 15;
        public readonly List<double> Prices = new List<double>();

        public User Login(string openid)
        {
            if (!ByOpenid.TryGetValue(openid, out User u))
            {
                u = new User(NextUid++, openid, Rng);
                ByOpenid[openid] = u;
            }
            ByToken.Remove(u.Token ?? "");
            u.Token = Guid.NewGuid().ToString("N");
            ByToken[u.Token] = u;
            return u;
        }

        public User Find(string token)
        {
            return token != null && ByToken.TryGetValue(token, out User u) ? u : null;
        }

        public static string Yuan(int cents)
        {
            return (cents / 100.0).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }

    internal class PassTier
    {
        public int GameNum, LeftType, LeftNum, RightType, RightNum;
        public bool LeftGot, RightGot;

        public PassTier(int gameNum, int leftType, int leftNum, int rightType, int rightNum)
        {
            GameNum = gameNum; LeftType = leftType; LeftNum = leftNum; RightType = rightType; RightNum = rightNum;
        }

        //0:红包(分) 1:菜谱(个) 2:话费(元) 3:老人 4:礼包(分) 5:老母亲
        public static string Desc(int type, int num)
        {
            switch (type)
            {
                case 0: return State.Yuan(num) + "元红包";
                case 1: return "菜谱x" + num;
                case 2: return num + "元话费";
                case 3: return "解锁老大爷";
                case 4: return State.Yuan(num) + "元礼包";
                default: return "解锁福婆";
            }
        }
    }

    internal class Friend
    {
        public int Id, Cents;
        public string Name;
    }

    internal class DailyTask
    {
        public int Id, Target, Reference, Cents;
        public string Title, SubTitle;
        public Func<User, int> Done;
    }

    internal class User
    {
        public static readonly int[] SignAwards = { 1, 1, 2, 2, 3, 3, 5 };               //话费(元)
        public static readonly int[] CaishenCents = { 30, 50, 100, 200, 500, 1000 };     //1..6级
        public const int MaxLevel = 6, PassTarget = 10, RecipeVideos = 5, ExchangeCents = 1000;
        public static readonly List<DailyTask> Tasks = new List<DailyTask>
        {
            new DailyTask { Id = 1, Title = "观看视频", SubTitle = "观看3次激励视频", Target = 3, Reference = 3, Cents = 20, Done = u => u.VideosToday },
            new DailyTask { Id = 2, Title = "话费签到", SubTitle = "完成今日话费签到", Target = 1, Reference = 2, Cents = 10, Done = u => u.SignedToday ? 1 : 0 },
            new DailyTask { Id = 3, Title = "闯关达人", SubTitle = "今日通过3关", Target = 3, Reference = 0, Cents = 30, Done = u => u.LevelsToday },
            new DailyTask { Id = 4, Title = "红包群", SubTitle = "领取1个红包群红包", Target = 1, Reference = 4, Cents = 10, Done = u => u.GroupToday },
            new DailyTask { Id = 5, Title = "邀请好友", SubTitle = "分享游戏2次", Target = 2, Reference = 1, Cents = 20, Done = u => u.SharesToday },
            new DailyTask { Id = 6, Title = "灶神升级", SubTitle = "提升1次灶神进度", Target = 1, Reference = 7, Cents = 10, Done = u => u.CaishenToday },
        };

        public readonly Random Rng;
        public int Uid;
        public string Openid, Token, Nickname;
        public int Balance = 50;            //余额(分)，新人红包
        public int PhoneCents;              //话费余额(分)
        public string Phone = "";
        public int GameNum = 1, Customers, Guide, Reports;
        public List<string> Characters = new List<string>();
        public int SignedDays;
        public string LastSign;
        public bool PlusUnlocked;
        public int Caipu;
        public int CaishenLevel = 1;
        public double CaishenProcess;
        public bool[] CaishenWd = new bool[MaxLevel + 1];
        public bool NewcomerUsed;
        public List<object> Records = new List<object>();
        public int LotteryBase = 1, LotteryCount;
        public string OfferSid;
        public int OfferCents;
        public DateTime OfferEnd;
        public DateTime TimeRedAt = DateTime.UtcNow.AddSeconds(30);
        public int RedCount;
        public Dictionary<string, int> Shown = new Dictionary<string, int>();   //"type:sid" -> 分
        public Dictionary<string, int> Muls = new Dictionary<string, int>();    //mulSid -> 分
        public string BoundCode;
        public List<Friend> Friends = new List<Friend>
        {
            new Friend { Id = 1, Cents = 50, Name = "小明" },
            new Friend { Id = 2, Cents = 30, Name = "小红" },
        };
        public bool InviteWithdrawn;
        public List<PassTier> Pass = new List<PassTier>
        {
            new PassTier(2, 4, 30, 0, 10), new PassTier(3, 1, 2, 2, 1), new PassTier(5, 3, 1, 0, 20),
            new PassTier(8, 4, 100, 1, 1), new PassTier(10, 5, 1, 2, 2), new PassTier(15, 0, 100, 0, 30),
            new PassTier(20, 4, 300, 1, 2), new PassTier(30, 4, 1000, 2, 5),
        };
        //当天的计数
        public string Day;
        public int VideosToday, LevelsToday, SharesToday, GroupToday, CaishenToday, RecipeVideosLeft;
        public HashSet<int> TasksDone = new HashSet<int>();

        public User(int uid, string openid, Random rng)
        {
            Uid = uid; Openid = openid; Rng = rng;
            Nickname = "玩家" + uid;
            NewDay();
        }

        public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

        public void NewDay()
        {
            if (Day == Today) return;
            Day = Today;
            VideosToday = LevelsToday = SharesToday = GroupToday = CaishenToday = 0;
            RecipeVideosLeft = RecipeVideos;
            TasksDone.Clear();
            if (SignedDays >= SignAwards.Length && LastSign != Today) SignedDays = 0;
        }

        public bool SignedToday { get { return LastSign == Today; } }
        public string InviteCode { get { return "LS" + Uid.ToString("D7"); } }

        //首页提现目标：新人0.3元，用过后20元
        public int WdTarget { get { return NewcomerUsed ? 2000 : 30; } }
        public int WdSubNum { get { return (Math.Max(0, WdTarget - Balance) + 19) / 20; } }
        public string WdText
        {
            get { return WdSubNum > 0 ? "再领" + WdSubNum + "个红包即可提现" + State.Yuan(WdTarget) + "元" : "已可提现" + State.Yuan(WdTarget) + "元"; }
        }

        public int NextCaishenCents
        {
            get
            {
                for (int level = 1; level <= MaxLevel; level++)
                    if (!CaishenWd[level]) return CaishenCents[level - 1];
                return 0;
            }
        }

        public void AddCaishen(double step)
        {
            CaishenProcess = Math.Round(CaishenProcess + step, 2);
            while (CaishenProcess >= 1 && CaishenLevel < MaxLevel)
            {
                CaishenLevel++;
                CaishenProcess = Math.Round(CaishenProcess - 1, 2);
            }
            if (CaishenProcess > 1) CaishenProcess = 1;
        }

        public int RedCents(int type)
        {
            switch (type)
            {
                case 0: return Rng.Next(5, 16);
                case 1: return Rng.Next(20, 41);
                case 2: return Rng.Next(30, 61);
                case 3: return Rng.Next(10, 31);
                case 4: return Rng.Next(20, 51);
                default: return Rng.Next(10, 21);
            }
        }

        public void AddRecord(string type, int cents)
        {
            Records.Insert(0, new { status = 1, cashStr = State.Yuan(cents), wdTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), type });
        }

        public double LotteryProcess { get { return Math.Min(1.0, Math.Round((GameNum - LotteryBase) / 3.0, 2)); } }
        public string LotteryWait { get { return "再过" + Math.Max(0, LotteryBase + 3 - GameNum) + "关即可抽奖提现"; } }

        public int TaskStatus(DailyTask t)
        {
            if (TasksDone.Contains(t.Id)) return 1;
            return t.Done(this) >= t.Target ? 2 : 0;
        }

        public string ClaimTask(DailyTask t)
        {
            TasksDone.Add(t.Id);
            Balance += t.Cents;
            return "红包+" + State.Yuan(t.Cents) + "元";
        }

        //领取通行证奖励(礼包记为提现)
        public void GiveAward(int type, int num)
        {
            switch (type)
            {
                case 0: Balance += num; break;
                case 1: Caipu += num; break;
                case 2: PhoneCents += num * 100; break;
                case 3: if (!Characters.Contains("laodaye")) Characters.Add("laodaye"); break;
                case 4: AddRecord("通行证礼包", num); break;
                case 5: if (!Characters.Contains("fupo")) Characters.Add("fupo"); break;
            }
        }

        public int ReceiveStatus(PassTier t, bool left)
        {
            if (left ? t.LeftGot : t.RightGot) return 1;
            return t.GameNum <= GameNum && (!left || PlusUnlocked) ? 2 : 0;
        }
    }
}
