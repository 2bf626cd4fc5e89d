// Stand-in for the game's server and WeChat's OAuth endpoint: every HttpManager address, the access-token
// exchange and the avatar images, answered from the State of this server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StandIn
{
    internal class Call
    {
        public Dictionary<string, string> Args = new Dictionary<string, string>();
        public string Body;
        public string Base;
        public User User;

        public string Str(string key)
        {
            return Args.TryGetValue(key, out string v) ? v : null;
        }

        public int Int(string key, int def = 0)
        {
            return int.TryParse(Str(key), out int v) ? v : def;
        }

        public string Avatar(string name)
        {
            return Base + "/avatar/" + name + ".png";
        }
    }

    internal class ApiError : Exception
    {
        public int Code;
        public ApiError(string message, int code = 400) : base(message) { Code = code; }
    }

    internal static class Routes
    {
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        //1x1 白色 PNG
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");
        static readonly string[] Names = { "张*", "李**", "王*", "赵**", "刘*", "陈**", "杨*", "黄**", "周*", "吴**", "孙*", "郑**" };
        static readonly string[] Chats = { "今天又提现了", "这个游戏真能提现", "大家好", "新人报到", "谁发个红包", "过关红包好大", "灶神升级了", "刚到账0.3元" };
        //抽奖转盘 id 0..7：类型 1提现机会 2现金(分) 3菜谱(个) 4话费(元)
        static readonly int[,] Prizes = { { 2, 30 }, { 3, 1 }, { 4, 1 }, { 1, 50 }, { 2, 50 }, { 3, 2 }, { 2, 100 }, { 4, 2 } };

        static string Yuan(int cents) { return State.Yuan(cents); }

        public static void Map(WebApplication app, State s)
        {
            void Api(string method, string path, Func<Call, object> f, bool auth = true)
            {
                app.MapMethods("/api/" + path, new[] { method }, async (HttpContext ctx) =>
                {
                    Call c = await Read(ctx);
                    lock (s)
                    {
                        if (auth)
                        {
                            c.User = s.Find(ctx.Request.Headers["token"].ToString());
                            if (c.User == null) return Answer(401, "登录已失效", null);
                            c.User.NewDay();
                        }
                        try { return Answer(200, "ok", f(c)); }
                        catch (ApiError e) { return Answer(e.Code, e.Message, null); }
                    }
                });
            }

            // WeChat OAuth: the code gives an access token, the openid follows from the code's user part (after its last "_")
            app.MapGet("/sns/oauth2/access_token", (HttpContext ctx) =>
            {
                // Only code is read. WeChat's endpoint also requires appid, secret and grant_type
                // and refuses the call without them; none of these are checked here.
                string code = ctx.Request.Query["code"].ToString();
                if (code.Length == 0) return Results.Json(new { errcode = 40029, errmsg = "invalid code" }, Opts);
                string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(code.Substring(code.LastIndexOf('_') + 1)))).ToLowerInvariant();
                return Results.Json(new
                {
                    access_token = "at_" + Guid.NewGuid().ToString("N"),
                    expires_in = 7200,
                    refresh_token = "rt_" + Guid.NewGuid().ToString("N"),
                    openid = "o" + hash.Substring(0, 16),
                    scope = "snsapi_userinfo",
                    unionid = "u" + hash.Substring(16, 16),
                }, Opts);
            });
            app.MapGet("/avatar/{name}.png", (string name) => Results.Bytes(Png, "image/png"));

            //登录、配置、首页
            Api("POST", "user/wxLogin", c =>
            {
                string openid = c.Str("openid");
                if (string.IsNullOrEmpty(openid) || string.IsNullOrEmpty(c.Str("accessToken"))) throw new ApiError("微信登录失败");
                User u = s.Login(openid);
                return new { token = u.Token, uid = u.Uid };
            }, false);
            Api("GET", "app/config", c => new
            {
                agreement = "https://pages.example/user-agreement/",
                privacy = "https://pages.example/privacy-policy/",
                our = "https://pages.example/about-us/",
                qq = "100000001",
                wxgzh = "官方公众号",
            }, false);
            Api("GET", "user/homeInfo", c =>
            {
                User u = c.User;
                return new
                {
                    uid = u.Uid,
                    headimgurl = c.Avatar("u" + u.Uid),
                    nickname = u.Nickname,
                    balance = Yuan(u.Balance),
                    phoneBalance = Yuan(u.PhoneCents),
                    gameNum = u.GameNum,
                    wdSubNum = u.WdSubNum,
                    wdDesc = u.WdText,
                    wdPercentage = Math.Round(Math.Min(1.0, u.Balance / (double)u.WdTarget), 4),
                    caishenWd = u.NextCaishenCents / 100.0,
                    caishenProcess = u.CaishenProcess,
                    caishenLevel = u.CaishenLevel,
                    nextCaishenLevel = Math.Min(User.MaxLevel, u.CaishenLevel + 1),
                    guide = u.Guide,
                    sign = u.SignedToday ? 1 : 0,
                    character = u.Characters,
                };
            });
            Api("GET", "game/config", c => new
            {
                waimaiConfig = new
                {
                    dishesRule = new[]
                    {
                        new { other = 40, bottom = 50, num = 5 },
                        new { other = 35, bottom = 45, num = 20 },
                        new { other = 30, bottom = 40, num = 99999 },
                    },
                    customerRule = new[]
                    {
                        new { customerMin = 3, customerMax = 4, num = 5, dishesMin = 3, dishesMax = 5 },
                        new { customerMin = 4, customerMax = 5, num = 20, dishesMin = 4, dishesMax = 7 },
                        new { customerMin = 5, customerMax = 6, num = 99999, dishesMin = 5, dishesMax = 9 },
                    },
                    surpriseRed = 4,
                    clearRed = 6,
                    redFullCount = 3,
                    passRewardCount = 3,
                    godShowTime = 60,
                    screenAd = 90,
                },
                gameNum = c.User.GameNum,
            });
            Api("POST", "invite/bindCode", c =>
            {
                string code = c.Str("code") ?? "";
                if (code == c.User.InviteCode) throw new ApiError("不能绑定自己的邀请码");
                if (c.User.BoundCode != null) throw new ApiError("已绑定邀请码");
                c.User.BoundCode = code;
                return new { };
            });

            //上报
            Api("POST", "report/event", c => { c.User.Reports++; return new { }; });
            Api("POST", "report/game", c => new { msg = GameReport(c.User, c.Str("key"), c.Str("source"), c.Int("video")) });
            Api("POST", "report/eventKey", c => { c.User.Reports++; return new { msg = c.Str("key") + "=" + c.Str("value") }; });

            //广告 (the ad list is read at launch, before the login, so it needs no token)
            Api("GET", "ad/list", c => new
            {
                list = new[] { new { id = 2, pkg = "com.example.game", appId = "ylb_app", slotId = "ylb_video_slot", ecpm = s.AdEcpm, sort = 1, remark = "第二广告渠道" } },
            }, false);
            Api("POST", "ad/toponAvg", c =>
            {
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(c.Body ?? ""))
                        if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("adsource_price", out JsonElement p) && p.TryGetDouble(out double price))
                            s.Prices.Add(price);
                }
                catch (JsonException) { }
                return new { avg = s.Prices.Count > 0 ? (int)Math.Round(s.Prices.Average()) : 0 };
            });

            //红包
            Api("GET", "red/data", c =>
            {
                User u = c.User;
                int type = c.Int("type");
                int cents = u.RedCents(type);
                string sid = "s" + u.Uid + "_" + (++u.RedCount);
                u.Shown[type + ":" + sid] = cents;
                return new { awardNum = Yuan(cents), wdDesc = u.WdText, sid };
            });
            Api("POST", "red/receive", c =>
            {
                User u = c.User;
                int type = c.Int("type");
                string sid = c.Str("sid");
                int cents;
                // a sid pays its shown amount only when claimed as the type it was shown with
                if (sid == null || !u.Shown.Remove(type + ":" + sid, out cents)) cents = u.RedCents(type);
                u.Balance += cents;
                if (type == 3) u.GroupToday++;
                if (type == 4) u.TimeRedAt = DateTime.UtcNow.AddSeconds(180);
                string mulSid = "m" + u.Uid + "_" + (++u.RedCount);
                u.Muls[mulSid] = cents;
                return new { award = Yuan(cents), wdText = u.WdText, mulSid };
            });
            Api("POST", "red/multiple", c =>
            {
                User u = c.User;
                string mulSid = c.Str("mulSid");
                int mul = Math.Clamp(c.Int("mul", 2), 2, 5);
                if (mulSid == null || !u.Muls.TryGetValue(mulSid, out int cents)) throw new ApiError("红包已翻倍领取");
                u.Muls.Remove(mulSid);
                u.Balance += cents * (mul - 1);
                return new { award = Yuan(cents * mul), wdText = u.WdText, mulSid = (string)null };
            });
            Api("GET", "red/time", c => new { countDownSecond = Math.Max(0, (int)Math.Ceiling((c.User.TimeRedAt - DateTime.UtcNow).TotalSeconds)) });
            Api("GET", "red/group", c =>
            {
                var list = new List<object>();
                for (int i = 0; i < 8; i++)
                {
                    int id = ++s.GroupMsgId;
                    bool red = id % 4 == 0;
                    list.Add(new { id, headimgurl = c.Avatar("g" + (id % 12)), type = red ? 2 : 1, text = red ? "恭喜发财，大吉大利" : Chats[s.Rng.Next(Chats.Length)] });
                }
                return list;
            });

            //提现
            Api("GET", "wd/list", c => new { list = WdOptions(c.User), balance = Yuan(c.User.Balance) });
            Api("GET", "wd/check", c =>
            {
                string msg = WdRefusal(c.User, c.Int("id", -1));
                return msg != null ? new { status = -1, msg } : new { status = 1, msg = "可以提现" };
            });
            Api("POST", "wd/balance", c =>
            {
                User u = c.User;
                int id = c.Int("id", -1);
                string msg = WdRefusal(u, id);
                if (msg != null) return new { status = -1, msg };
                int cents = WdCents(u, id);
                u.Balance -= cents;
                if (id == 1) u.NewcomerUsed = true;
                u.AddRecord("余额提现", cents);
                return new { status = 1, msg = Yuan(cents) + "元已提现到微信" };
            });
            Api("GET", "wd/record", c => new { recordlist = c.User.Records });
            Api("GET", "lottery/mine", c =>
            {
                User u = c.User;
                double process = u.LotteryProcess;
                var list = new List<object>
                {
                    new
                    {
                        sessionId = "l" + u.Uid + "_" + u.LotteryCount,
                        cashStr = Yuan(100),
                        status = process >= 1 ? 1 : -1,
                        remainTime = (int?)null,
                        totalSecond = (int?)null,
                        desc = process >= 1 ? "已可抽奖提现，快去抽奖吧" : u.LotteryWait,
                        lotteryId = (int?)u.LotteryCount,
                        process,
                    },
                };
                int remain = (int)(u.OfferEnd - DateTime.UtcNow).TotalSeconds;
                if (u.OfferSid != null && remain > 0)
                    list.Add(new { sessionId = u.OfferSid, cashStr = Yuan(u.OfferCents), status = 0, remainTime = (int?)remain, totalSecond = (int?)600, desc = "限时提现", lotteryId = (int?)u.LotteryCount, process = 1.0 });
                return list;
            });
            Api("POST", "lottery/wd", c =>
            {
                User u = c.User;
                if (u.OfferSid == null || u.OfferSid != c.Str("sessionId") || u.OfferEnd < DateTime.UtcNow) return new { status = -1, msg = "提现机会已过期" };
                u.OfferSid = null;
                u.AddRecord("抽奖提现", u.OfferCents);
                return new { status = 1, msg = Yuan(u.OfferCents) + "元已提现到微信" };
            });
            Api("GET", "lottery/list", c =>
            {
                var list = new List<object>();
                for (int i = 0; i < Prizes.GetLength(0); i++) list.Add(Prize(i));
                return list;
            });
            Api("POST", "lottery/result", c =>
            {
                User u = c.User;
                if (u.LotteryProcess < 1) throw new ApiError(u.LotteryWait);
                int id = s.Rng.Next(Prizes.GetLength(0));
                int type = Prizes[id, 0], num = Prizes[id, 1];
                if (type == 1) { u.OfferSid = "o" + u.Uid + "_" + u.LotteryCount; u.OfferCents = num; u.OfferEnd = DateTime.UtcNow.AddSeconds(600); }
                else if (type == 2) u.Balance += num;
                else if (type == 3) u.Caipu += num;
                else u.PhoneCents += num * 100;
                u.LotteryBase = u.GameNum;
                u.LotteryCount++;
                return Prize(id);
            });

            //财神
            Api("GET", "caishen/list", c =>
            {
                User u = c.User;
                var list = new List<object>();
                for (int level = 1; level <= User.MaxLevel; level++)
                    list.Add(new { level, cents = User.CaishenCents[level - 1], status = level <= u.CaishenLevel ? 1 : 0, wdStatus = u.CaishenWd[level] ? 1 : 0, cashStr = Yuan(User.CaishenCents[level - 1]) });
                return new { caishenList = list, caishenProcess = u.CaishenProcess, caishenLevel = u.CaishenLevel, maxLevel = User.MaxLevel };
            });
            Api("POST", "caishen/wd", c =>
            {
                User u = c.User;
                int level = c.Int("level");
                if (level < 1 || level > User.MaxLevel) return new { status = -1, msg = "没有这个等级" };
                if (u.CaishenWd[level]) return new { status = -1, msg = "该等级已提现" };
                if (level > u.CaishenLevel) return new { status = -1, msg = "灶神达到" + level + "级才可提现" };
                u.CaishenWd[level] = true;
                u.AddRecord("财神提现", User.CaishenCents[level - 1]);
                return new { status = 1, msg = Yuan(User.CaishenCents[level - 1]) + "元已提现到微信" };
            });

            //通行证
            Api("GET", "pass/list", c =>
            {
                User u = c.User;
                return new
                {
                    plusStatus = u.PlusUnlocked ? 1 : 0,
                    caipuNum = u.Caipu,
                    videoNum = u.RecipeVideosLeft,
                    gameAwardVOS = u.Pass.Select(t => new { left = PassItem(u, t, true), gameNum = t.GameNum, currentNum = u.GameNum, right = PassItem(u, t, false) }).ToList(),
                    currentNum = u.GameNum,
                    targetNum = User.PassTarget,
                };
            });
            Api("POST", "pass/unlock", c =>
            {
                if (c.User.PlusUnlocked) throw new ApiError("请勿重复解锁");
                c.User.PlusUnlocked = true;
                return new { };
            });
            Api("POST", "pass/receive", c =>
            {
                User u = c.User;
                bool left = c.Int("type") == 2;
                PassTier t = u.Pass.FirstOrDefault(p => p.GameNum == c.Int("gameNum"));
                if (t == null) throw new ApiError("没有这个关卡奖励");
                if ((left ? t.LeftType : t.RightType) == 4) throw new ApiError("礼包请提现领取");
                int status = u.ReceiveStatus(t, left);
                if (status == 1) throw new ApiError("奖励已领取");
                if (status == 0) throw new ApiError(left && !u.PlusUnlocked && t.GameNum <= u.GameNum ? "解锁高级版后可领取" : "通过第" + t.GameNum + "关后可领取");
                if (left) t.LeftGot = true; else t.RightGot = true;
                u.GiveAward(left ? t.LeftType : t.RightType, left ? t.LeftNum : t.RightNum);
                return PassItem(u, t, left);
            });
            Api("POST", "pass/wd", c =>
            {
                User u = c.User;
                PassTier t = u.Pass.FirstOrDefault(p => p.GameNum == c.Int("gameNum") && (p.LeftType == 4 || p.RightType == 4));
                if (t == null) return new { status = -1, msg = "没有可提现的礼包" };
                bool left = t.LeftType == 4;
                int status = u.ReceiveStatus(t, left);
                if (status == 1) return new { status = -1, msg = "礼包已提现" };
                if (status == 0) return new { status = -1, msg = left && !u.PlusUnlocked && t.GameNum <= u.GameNum ? "解锁高级版后可提现" : "通过第" + t.GameNum + "关后可提现" };
                if (left) t.LeftGot = true; else t.RightGot = true;
                int cents = left ? t.LeftNum : t.RightNum;
                u.GiveAward(4, cents);
                return new { status = 1, msg = Yuan(cents) + "元已提现到微信" };
            });

            //话费
            Api("GET", "sign/list", c =>
            {
                User u = c.User;
                int today = u.SignedToday ? u.SignedDays : u.SignedDays + 1;
                var list = new List<object>();
                for (int d = 1; d <= User.SignAwards.Length; d++)
                {
                    int status = d <= u.SignedDays ? 1 : (d == today ? 2 : 0);
                    list.Add(new { id = d, awardNum = User.SignAwards[d - 1], awardType = 2, isToday = d == today ? 1 : 0, status, hasDouble = d == User.SignAwards.Length ? 1 : 0 });
                }
                return new { receiveStatus = u.SignedToday ? 0 : 1, today, phoneBalance = Yuan(u.PhoneCents), signVOS = list };
            });
            Api("POST", "sign/receive", c =>
            {
                User u = c.User;
                if (u.SignedToday) throw new ApiError("今日已签到");
                u.PhoneCents += User.SignAwards[u.SignedDays] * 100;
                u.SignedDays++;
                u.LastSign = User.Today;
                return new { };
            });
            Api("GET", "phone/get", c => new { phone = c.User.Phone, phoneBalance = Yuan(c.User.PhoneCents) });
            Api("POST", "phone/bind", c =>
            {
                string phone = c.Str("phone") ?? "";
                if (phone.Length != 11 || !phone.All(char.IsDigit)) throw new ApiError("请输入正确的手机号");
                c.User.Phone = phone;
                return new { };
            });
            Api("GET", "phone/unbind", c =>
            {
                if (c.User.Phone.Length == 0) throw new ApiError("未绑定手机号");
                c.User.Phone = "";
                return new { };
            });
            Api("POST", "phone/exchange", c =>
            {
                User u = c.User;
                if (u.Phone.Length == 0) return new { status = -1, msg = "请先绑定手机号" };
                if (u.PhoneCents < User.ExchangeCents) return new { status = -1, msg = "话费满" + Yuan(User.ExchangeCents) + "元可兑换，当前" + Yuan(u.PhoneCents) + "元" };
                u.PhoneCents -= User.ExchangeCents;
                return new { status = 1, msg = Yuan(User.ExchangeCents) + "元话费将充值到" + u.Phone };
            });

            //邀请
            Api("GET", "invite/award", c =>
            {
                User u = c.User;
                int sum = u.InviteWithdrawn ? 0 : u.Friends.Sum(f => f.Cents);
                return new
                {
                    list = u.Friends.Select(f => new { id = f.Id, friendAward = f.Cents / 100.0, headimgurl = c.Avatar("f" + f.Id), nickname = f.Name, status = 1 }).ToList(),
                    desc = Yuan(sum) + "元",
                };
            });
            Api("GET", "invite/horse", c =>
            {
                var list = new List<string>();
                for (int i = 0; i < 12; i++)
                    list.Add(Names[s.Rng.Next(Names.Length)] + "邀请好友获得" + Yuan(s.Rng.Next(30, 2001)) + "元");
                return new { list };
            });
            Api("GET", "invite/share", c => new
            {
                name = c.User.Nickname,
                headImg = c.Avatar("u" + c.User.Uid),
                inviteCode = c.User.InviteCode,
                inviteCodeImgBase64 = "",
                title = "一起来做菜，领现金红包",
                desc = "我的邀请码" + c.User.InviteCode + "，今天已分享" + c.User.SharesToday + "次",
                distributionUrl = c.Base + "/?inviteCode=" + c.User.InviteCode,
                QRCode = c.Avatar("qr_" + c.User.InviteCode),
            });
            Api("POST", "invite/shareGame", c => { c.User.SharesToday++; return new { }; });
            Api("POST", "invite/wd", c =>
            {
                User u = c.User;
                int sum = u.Friends.Sum(f => f.Cents);
                if (u.InviteWithdrawn || sum == 0) return new { status = -1, msg = "暂无可提现的助力奖励" };
                u.InviteWithdrawn = true;
                u.AddRecord("邀请提现", sum);
                return new { status = 1, msg = Yuan(sum) + "元已提现到微信" };
            });

            //任务、外卖劵
            Api("GET", "task/list", c => User.Tasks.Select(t => new
            {
                id = t.Id,
                title = t.Title,
                subTitle = t.SubTitle + "(" + Math.Min(t.Done(c.User), t.Target) + "/" + t.Target + ")",
                targetNum = t.Target,
                completedNum = Math.Min(t.Done(c.User), t.Target),
                awardType = 0,
                awardNum = t.Cents,
                status = c.User.TaskStatus(t),
                cashStr = Yuan(t.Cents),
                reference = t.Reference,
            }).ToList());
            Api("POST", "task/receive", c =>
            {
                DailyTask t = User.Tasks.FirstOrDefault(x => x.Id == c.Int("id"));
                if (t == null) return new { status = -1, msg = "没有这个任务" };
                int status = c.User.TaskStatus(t);
                if (status != 2) return new { status = -1, msg = status == 1 ? "明日再来" : "任务未完成" };
                return new { status = 1, msg = c.User.ClaimTask(t) };
            });
            Api("GET", "waimai/coupon", c => new
            {
                waimaiImgUrl = new
                {
                    gzh = "官方公众号",
                    elmQR = c.Avatar("elm_qr"),
                    mt = "美团外卖天天领红包",
                    mtQR = c.Avatar("mt_qr"),
                    name = "外卖红包天天领",
                    wx = "kefu_" + c.User.Uid,
                },
            });
        }

        static string GameReport(User u, string key, string source, int video)
        {
            switch (key)
            {
                case "gameNum":
                    u.GameNum++;
                    u.LevelsToday++;
                    return "进入第" + u.GameNum + "关";
                case "customer":
                    u.Customers++;
                    u.AddCaishen(0.02);
                    return "已服务" + u.Customers + "位顾客";
                case "guide":
                    u.Guide = 1;
                    return "新手引导完成";
                case "video":
                    string msg;
                    if (source == "caishen")
                    {
                        int level = u.CaishenLevel;
                        u.CaishenToday++;
                        u.AddCaishen(0.25);
                        msg = u.CaishenLevel > level ? "灶神升到" + u.CaishenLevel + "级" : "提现进度提升到" + (int)(u.CaishenProcess * 100) + "%";
                    }
                    else if (source == "caipu")
                    {
                        if (u.RecipeVideosLeft > 0)
                        {
                            u.RecipeVideosLeft--;
                            u.Caipu++;
                            msg = "获得1个菜谱，共" + u.Caipu + "个";
                        }
                        else msg = "今日观看视频数已用完";
                    }
                    else if (source == "task")
                    {
                        DailyTask t = User.Tasks.FirstOrDefault(x => x.Reference == 3 && u.TaskStatus(x) == 2);
                        msg = t != null ? u.ClaimTask(t) : "暂无可领取的视频任务";
                    }
                    else
                    {
                        u.AddCaishen(0.05);
                        msg = "今日已观看" + (u.VideosToday + 1) + "次视频";
                    }
                    u.VideosToday++;
                    return msg;
                default:
                    u.Reports++;
                    return "已上报" + key;
            }
        }

        static object PassItem(User u, PassTier t, bool left)
        {
            int type = left ? t.LeftType : t.RightType, num = left ? t.LeftNum : t.RightNum;
            return new
            {
                gameNum = t.GameNum,
                awardNum = num,
                awardType = type,
                targetNum = t.GameNum,
                status = t.GameNum <= u.GameNum ? 1 : 0,
                receiveStatus = u.ReceiveStatus(t, left),
                plusStatus = left ? (u.PlusUnlocked ? 1 : 0) : 1,
                desc = PassTier.Desc(type, num),
                awardStr = type == 0 || type == 4 ? Yuan(num) : num.ToString(),
            };
        }

        static object Prize(int id)
        {
            int type = Prizes[id, 0], num = Prizes[id, 1];
            string cashStr = type == 1 || type == 2 ? Yuan(num) : num.ToString();
            string unit = type == 3 ? "个菜谱" : (type == 4 ? "元话费" : "元");
            string desc = type == 1 ? "提现机会" : (type == 2 ? "现金奖励" : (type == 3 ? "菜谱" : "话费"));
            return new { id, cash = num, cashStr, unit, status = 1, type, desc };
        }

        //提现选项 id 0 财神送钱(财神页提现)，1 新人专享，2..4 大额
        static readonly int[] WdCentsList = { 0, 30, 2000, 5000, 10000 };

        static int WdCents(User u, int id)
        {
            return id == 0 ? u.NextCaishenCents : WdCentsList[id];
        }

        static List<object> WdOptions(User u)
        {
            var list = new List<object>();
            for (int id = 0; id < WdCentsList.Length; id++)
                list.Add(new { id, unit = "元", ifUse = id == 1 && u.NewcomerUsed ? 0 : 1, cashStr = Yuan(WdCents(u, id)), type = id == 0 ? 1 : (id == 1 ? 3 : 2), targetNum = 0, completeNum = 0, isSelect = false });
            return list;
        }

        static string WdRefusal(User u, int id)
        {
            if (id < 0 || id >= WdCentsList.Length) return "请选择提现金额";
            if (id == 0) return "请在财神页面提现";
            if (id == 1 && u.NewcomerUsed) return "新人专享仅可提现一次";
            if (WdCentsList[id] > u.Balance) return "余额不足，还差" + Yuan(WdCentsList[id] - u.Balance) + "元";
            return null;
        }

        static IResult Answer(int code, string message, object data)
        {
            return Results.Json(new { code, message, data }, Opts);
        }

        static async System.Threading.Tasks.Task<Call> Read(HttpContext ctx)
        {
            Call c = new Call { Base = ctx.Request.Scheme + "://" + ctx.Request.Host };
            foreach (var q in ctx.Request.Query) c.Args[q.Key] = q.Value.ToString();
            if (HttpMethods.IsPost(ctx.Request.Method))
            {
                using (StreamReader reader = new StreamReader(ctx.Request.Body))
                    c.Body = await reader.ReadToEndAsync();
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(c.Body))
                        if (doc.RootElement.ValueKind == JsonValueKind.Object)
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                                if (p.Value.ValueKind != JsonValueKind.Null)
                                    c.Args[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                }
                catch (JsonException) { }
            }
            return c;
        }
    }
}
