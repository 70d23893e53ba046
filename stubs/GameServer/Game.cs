// Stands in for the game server's rules and per-user state: each reply is the key=value>key=value text that POSTReqest.ParseReq reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public class Game
    {
        class User
        {
            public long facebookId;
            public int coins, level, freeSpins, bonusStake, purchases, adsSeen, machineAdsSeen;
            public long xp;
            public DateTime lastBonus = DateTime.MinValue, offerStart;
            public int[] cards;
            public bool inRound;
            public int score, prize;
        }

        // The reel strips of ReelN: Reel5's for machine 2, the others' for every other machine.
        static readonly int[][] ClassicStrips = {
            new int[]{1, 4, 1, 2, 1, 6, 1, 3, 1, 2, 1, 5, 1, 2, 1, 6, 1, 4, 1, 3, 1, 5},
            new int[]{1, 2, 1, 4, 1, 3, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5},
            new int[]{1, 2, 1, 4, 1, 0, 1, 2, 1, 6, 1, 3, 1, 4, 1, 2, 1, 5, 1, 3, 1, 5}};
        static readonly int[][] AmericanStrips = {
            new int[]{5, 1, 8, 1, 6, 1, 15, 1, 7, 1, 3, 1, 5, 1, 12, 1, 2, 1, 6, 1, 10, 1},
            new int[]{6, 1, 15, 1, 7, 1, 8, 1, 5, 1, 9, 1, 2, 1, 7, 1, 11, 1, 5, 1, 4, 1},
            new int[]{8, 1, 3, 1, 5, 1, 10, 1, 7, 1, 2, 1, 7, 1, 13, 1, 14, 1, 6, 1, 4, 1}};
        // Symbols 9 to 15 go out as the codes that ReplWinCombo turns back into them.
        static readonly int[] Codes = {41, 43, 32, 33, 31, 22, 23};
        // LinePattern.allLinePattern (LinePatternFruit is the same table): the row of each reel.
        static readonly int[][] Lines = {
            new int[]{1, 1, 1}, new int[]{0, 0, 0}, new int[]{2, 2, 2}, new int[]{0, 1, 2}, new int[]{2, 1, 0},
            new int[]{1, 0, 1}, new int[]{1, 2, 1}, new int[]{0, 1, 0}, new int[]{2, 1, 2}};
        // Machine ids (GLOBAL.selectedTheme) in the order the lobby's themes unlock; bets grow along it.
        static readonly int[] Machines = {3, 2, 1, 4, 5, 8, 7};
        static readonly int[] BetSteps = {1, 2, 5, 10, 20, 50, 100};
        static readonly (string name, int cents, int coins)[] Packs = {
            ("coins_1", 199, 20000), ("coins_2", 499, 60000), ("coins_3", 999, 150000),
            ("coins_4", 1999, 350000), ("coins_5", 4999, 1000000), ("first_purchase", 99, 50000)};
        const int RoundSeconds = 3600;
        // A level takes 10,000 XP times the level and pays 1,000 coins times the new level, both
        // growing only up to this level, so a user at any theme card's level levels up within a
        // few top bets and the balance stays an int.
        const int TopLevelStep = 5;

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly int newCoins, newLevel, ads, machineAds, shopMode;
        readonly Random random;
        DateTime roundEnd = DateTime.MinValue;
        int pool;

        /// <summary>
        /// shopMode is num_shop: 1 plain prices, 2 prices 30% off, 3 half as many coins again.
        /// ads and machineAds are how many rewarded and machine-load videos each user gets.
        /// </summary>
        public Game(int newCoins, int newLevel, Random random, int ads, int machineAds, int shopMode)
        {
            this.newCoins = newCoins;
            this.newLevel = newLevel;
            this.random = random;
            this.ads = ads;
            this.machineAds = machineAds;
            this.shopMode = shopMode;
        }

        /// <summary>
        /// The reply to a request on /user/ or /tournament/; throws on a request it cannot read.
        /// </summary>
        public string Reply(string route, NameValueCollection q)
        {
            if (route == "tournament")
                return Tournament(Get(q["user_id"]), Int(q["bet"]), Int(q["win"]), Long(q["facebookId"]));
            switch (q["p"])
            {
                case "10": return "bets=" + string.Join(",", Bets(Int(q["machine"])));
                case "shop": return Shop();
            }
            User u = Get(q["userID"]);
            DateTime now = DateTime.UtcNow;
            switch (q["p"])
            {
                case "1":
                    u.facebookId = Long(q["FBflag"]);
                    if (u.offerStart.Date != now.Date)
                        u.offerStart = now;
                    return "totalCoins=" + u.coins + ">lvl=" + u.level + ">exp=" + Percent(u) + ">purchase=" + u.purchases
                        + ">daily_log=" + Math.Max(0, 3600 - (int)(now - u.offerStart).TotalSeconds)
                        + ">ADcounter=" + (ads - u.adsSeen) + ">MachADcounter=" + (machineAds - u.machineAdsSeen)
                        + ">num_shop=" + shopMode + ">bonusFlag=" + BonusReady(u, now);
                case "2": return Spin(u, Int(q["machine"]), Int(q["selectLine"]), Int(q["selectBet"]));
                case "3": return Purchase(u, q["typePurchase"], Int(q["statusPurchase"]));
                case "4":
                    int bonus = 0;
                    if (BonusReady(u, now) == "True")
                    {
                        bonus = 500 * (u.level / 5 + 1);
                        u.coins += bonus;
                        u.lastBonus = now;
                    }
                    return "coins=" + bonus + ">totalCoins=" + u.coins + ">bonusFlag=" + BonusReady(u, now);
                case "5":
                    Int(q["selectBet"]);
                    Int(q["selectLine"]);
                    int times = u.bonusStake > 0 ? 2 + random.Next(9) : 0;
                    int prize = u.bonusStake * times;
                    u.bonusStake = 0;
                    u.coins += prize;
                    return "secondBonus=" + times + ">coins=" + prize + ">totalCoins=" + u.coins;
                case "6":
                    if (q["start"] == null)
                        return "bonusFlag=" + BonusReady(u, now);
                    Int(q["selectBet"]);
                    return Cards(u, Int(q["start"]), Int(q["win_card"]));
                case "ad":
                    int reward = 0;
                    if (u.adsSeen < ads)
                    {
                        u.adsSeen++;
                        reward = 250 * (u.level / 5 + 1);
                        u.coins += reward;
                    }
                    return "coins=" + reward + ">totalCoins=" + u.coins + ">ADcounter=" + (ads - u.adsSeen);
                case "adm":
                    if (u.machineAdsSeen < machineAds)
                        u.machineAdsSeen++;
                    return "MachADcounter=" + (machineAds - u.machineAdsSeen);
            }
            throw new FormatException("unknown p");
        }

        User Get(string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new FormatException("no user id");
            User u;
            if (!users.TryGetValue(id, out u))
            {
                u = new User { coins = newCoins, level = newLevel };
                users.Add(id, u);
            }
            return u;
        }

        static int Int(string s)
        {
            int v;
            if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                throw new FormatException("not a number: " + s);
            return v;
        }

        static long Long(string s)
        {
            long v;
            if (!long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                throw new FormatException("not a number: " + s);
            return v;
        }

        static string BonusReady(User u, DateTime now)
        {
            return now - u.lastBonus >= TimeSpan.FromHours(4) ? "True" : "False";
        }

        static int Percent(User u)
        {
            return (int)(100 * u.xp / Needed(u));
        }

        static long Needed(User u)
        {
            return 10000L * Math.Min(u.level, TopLevelStep);
        }

        static int[] Bets(int machine)
        {
            int rank = Array.IndexOf(Machines, machine);
            if (rank < 0)
                throw new FormatException("unknown machine");
            return BetSteps.Select(b => b * 10 * (rank + 1)).ToArray();
        }

        /// <summary>
        /// Each reel stops at a random place on its strip and shows three entries in a row, the
        /// first at win_combo[3 * reel] (objectList[0]). A line pays when its three symbols are
        /// the same real symbol (not 0, the bonus, nor 1, the blank): bet x 50 x symbol. The bonus
        /// symbol on reel 3's middle row gives five free spins.
        /// </summary>
        string Spin(User u, int machine, int lines, int bet)
        {
            if (lines < 1 || lines > Lines.Length || Array.IndexOf(Bets(machine), bet) < 0)
                throw new FormatException("bad line count or bet");
            bool free = u.freeSpins > 0;
            int stake = free ? 0 : bet * lines;
            if (stake > u.coins)
                throw new FormatException("not enough coins");
            if (free)
                u.freeSpins--;
            int[][] strips = machine == 2 ? AmericanStrips : ClassicStrips;
            int[] combo = new int[9];
            for (int reel = 0; reel < 3; reel++)
            {
                int stop = random.Next(strips[reel].Length);
                for (int row = 0; row < 3; row++)
                    combo[3 * reel + row] = strips[reel][(stop + row) % strips[reel].Length];
            }
            List<string> paid = new List<string>();
            int win = 0;
            for (int line = 0; line < lines; line++)
            {
                int symbol = combo[Lines[line][0]];
                if (symbol > 1 && combo[3 + Lines[line][1]] == symbol && combo[6 + Lines[line][2]] == symbol)
                {
                    paid.Add(line + ": " + bet * 50 * symbol);
                    win += bet * 50 * symbol;
                }
            }
            bool bonus = combo[7] == 0;
            if (bonus)
            {
                u.freeSpins += 5;
                u.bonusStake = bet * lines;
            }
            u.coins += win - stake;
            u.xp += stake;
            int lvlup = 0;
            while (u.xp >= Needed(u))
            {
                u.xp -= Needed(u);
                u.level++;
                lvlup += 1000 * Math.Min(u.level, TopLevelStep);
            }
            u.coins += lvlup;
            return "win_combo=[" + string.Join(", ", combo.Select(s => s >= 9 ? Codes[s - 9] : s)) + "]"
                + ">win_line={" + string.Join(", ", paid) + "}>coins=" + win + ">totalCoins=" + u.coins
                + ">exp=" + (lvlup > 0 ? 100 : Percent(u)) + ">lvl=" + u.level + ">lvlup=" + lvlup
                + ">free_spin=" + u.freeSpins + ">bonus=" + (bonus ? 1 : 0) + ">nedge=[]";
        }

        /// <summary>
        /// start 0 deals the cards 1 to 11 in a random order (card "backN" shows cards[N-1]);
        /// start 1 books the client's win_card once per deal.
        /// </summary>
        string Cards(User u, int start, int win)
        {
            if (start == 0)
            {
                u.cards = Enumerable.Range(1, 11).ToArray();
                random.Shuffle(u.cards);
                return "cards=[" + string.Join(", ", u.cards) + "]";
            }
            if (start != 1 || win < 0)
                throw new FormatException("bad card request");
            if (u.cards != null)
            {
                u.coins += win;
                u.cards = null;
                u.bonusStake = 0;
            }
            return "totalCoins=" + u.coins;
        }

        int PackCoins(int i)
        {
            return shopMode == 3 ? Packs[i].coins * 3 / 2 : Packs[i].coins;
        }

        /// <summary>
        /// Six items of [name, price in cents, old price in cents, coins, old coins in thousands];
        /// ChangeParam keeps the sixth last, after the five that CreateShops shows.
        /// </summary>
        string Shop()
        {
            string items = string.Join(", ", Packs.Select((p, i) => "['" + p.name + "', "
                + (shopMode == 2 ? p.cents * 7 / 10 : p.cents) + ", " + p.cents + ", " + PackCoins(i) + ", " + p.coins / 1000 + "]"));
            string info = shopMode == 2 ? "30% off every pack" : shopMode == 3 ? "50% more coins in every pack" : "";
            return "items_shop=[" + items + "]>num_shop=" + shopMode + ">info=" + info;
        }

        /// <summary>
        /// statusPurchase 1 means paid: the pack's coins are added and the user counts as a buyer.
        /// </summary>
        string Purchase(User u, string type, int status)
        {
            int i = Array.FindIndex(Packs, p => p.name == type);
            if (i < 0)
                throw new FormatException("unknown pack");
            int coins = 0;
            if (status == 1)
            {
                coins = PackCoins(i);
                u.coins += coins;
                u.purchases++;
            }
            return "coins=" + coins + ">totalCoins=" + u.coins + ">purchase=" + u.purchases;
        }

        /// <summary>
        /// Rounds of an hour. A bet joins the round; the score is the sum of the wins sent and a
        /// tenth of each bet goes to the pool (winer). At the round's end the top three get 50, 30
        /// and 20% of it (winCoins). tournament rows: [facebookId, place, score] for the user (place
        /// 0 outside the round), then for places 1 to 3.
        /// </summary>
        string Tournament(User u, int bet, int win, long facebookId)
        {
            if (bet < 0 || win < 0)
                throw new FormatException("bad bet or win");
            DateTime now = DateTime.UtcNow;
            if (now >= roundEnd)
            {
                List<User> last = Ranked();
                int[] shares = {50, 30, 20};
                foreach (User x in users.Values)
                {
                    int place = last.IndexOf(x);
                    x.prize = place >= 0 && place < 3 ? pool * shares[place] / 100 : 0;
                    x.coins += x.prize;
                    x.inRound = false;
                    x.score = 0;
                }
                pool = 0;
                roundEnd = now.AddSeconds(RoundSeconds);
            }
            u.facebookId = facebookId;
            if (bet > 0)
            {
                u.inRound = true;
                u.score += win;
                pool += bet / 10;
            }
            List<User> ranked = Ranked();
            string rows = "[" + u.facebookId + ", " + (ranked.IndexOf(u) + 1) + ", " + u.score + "]";
            for (int i = 0; i < 3; i++)
                rows += i < ranked.Count ? ", [" + ranked[i].facebookId + ", " + (i + 1) + ", " + ranked[i].score + "]" : ", [0, " + (i + 1) + ", 0]";
            return "winer=" + pool + ">in_tournament=" + (u.inRound ? 1 : 0) + ">timer=" + (int)(roundEnd - now).TotalSeconds
                + ">tournament=[" + rows + "]>winCoins=" + u.prize;
        }

        List<User> Ranked()
        {
            return users.Values.Where(x => x.inRound).OrderByDescending(x => x.score).ToList();
        }
    }
}
