// Stand-in for the game's servers: what the server reads from the game catalogue in data/ (prices, start items, rooms, bonuses).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Net.Protocol;

namespace GameServer
{
    /// <summary>The parts of gamedata_client_test_ENG.xml the server needs, read once at the start.</summary>
    internal class Catalogue
    {
        internal class Entry
        {
            public int Id;
            public long Price;
            public GameCurrency Currency = GameCurrency.Chip;
            public bool Start;
            public int Gender;
            public string Group;
            public List<sbyte> Channels = new List<sbyte>();
            public int Position;
            public long Chips;
            public int Tickets;
            public int Cost;
            public string Type;
            public int MaxPlayers;
            public bool Newbie;
        }

        private Dictionary<int, Entry> _gears = new Dictionary<int, Entry>();
        private Dictionary<int, Entry> _emotions = new Dictionary<int, Entry>();
        private Dictionary<int, Entry> _rooms = new Dictionary<int, Entry>();
        private Dictionary<string, string> _configs = new Dictionary<string, string>();
        private List<Entry> _competitions = new List<Entry>();
        private List<Entry> _dailyBonus = new List<Entry>();
        private List<Entry> _adsOrders = new List<Entry>();

        public Catalogue(string dataDir)
        {
            Read(Path.Combine(dataDir, "gamedata_client_test_ENG.xml"));
        }

        public Dictionary<int, Entry> Gears { get { return _gears; } }
        public Dictionary<int, Entry> Emotions { get { return _emotions; } }
        public List<Entry> Competitions { get { return _competitions; } }
        public List<Entry> DailyBonus { get { return _dailyBonus; } }
        public List<Entry> AdsOrders { get { return _adsOrders; } }

        public Entry Room(int id)
        {
            return _rooms[id];
        }

        public int Config(string key)
        {
            return Int(_configs[key]);
        }

        /// <summary>The price of a catalogue entry; -1 when it is not in the catalogue.</summary>
        public long Price(Dictionary<int, Entry> entries, int id)
        {
            Entry entry;
            return entries.TryGetValue(id, out entry) ? entry.Price : -1;
        }

        private void Read(string path)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(path);
                Load(doc.DocumentElement);
                Server.Log("catalogue " + path + ": " + _gears.Count + " gears, " + _emotions.Count + " emotions, " + _rooms.Count + " rooms");
            }
            catch (Exception ex)
            {
                Server.Log("catalogue " + path + " not read: " + ex.Message);
            }
        }

        private void Load(XmlElement root)
        {
            var gears = new Dictionary<int, Entry>();
            var emotions = new Dictionary<int, Entry>();
            var rooms = new Dictionary<int, Entry>();
            var configs = new Dictionary<string, string>();
            var competitions = new List<Entry>();
            var orders = new List<(string Section, Entry Order)>();
            foreach (XmlElement section in root.ChildNodes.OfType<XmlElement>())
            {
                var children = section.ChildNodes.OfType<XmlElement>().ToList();
                switch (section.GetAttribute("Name"))
                {
                    case "Gears":
                        foreach (var e in children)
                        {
                            var gear = Priced(e, Int(e.GetAttribute("RefId")));
                            gear.Start = Value(e, "start_item") == "1";
                            gear.Gender = Value(e, "Gnd") == "m" ? 1 : 0;
                            gear.Group = Value(e, "ItemGroup");
                            gear.Channels = Value(e, "Channels").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(c => (sbyte)Int(c)).ToList();
                            gears[gear.Id] = gear;
                        }
                        break;
                    case "Emotions":
                        foreach (var e in children)
                            emotions[Int(e.GetAttribute("id"))] = Priced(e, Int(e.GetAttribute("id")));
                        break;
                    case "Rooms":
                        foreach (var e in children)
                            rooms[Int(e.GetAttribute("RefId"))] = new Entry { Id = Int(e.GetAttribute("RefId")), MaxPlayers = Int(e.GetAttribute("MaxPlayers")), Newbie = e["newbie"] != null };
                        break;
                    case "Configs":
                        foreach (var group in children)
                            foreach (var item in group.ChildNodes.OfType<XmlElement>())
                                configs[group.GetAttribute("title") + "." + item.GetAttribute("name")] = item.GetAttribute("value");
                        break;
                    case "Competitions":
                        foreach (var e in children)
                            competitions.Add(new Entry { Id = Int(e.GetAttribute("id")), Cost = Int(Value(e, "Cost")), Type = Value(e, "Type") });
                        break;
                    case "NewOrders":
                        foreach (XmlElement e in section.GetElementsByTagName("Order"))
                        {
                            var order = new Entry { Id = Int(e.GetAttribute("id")), Position = Int(Value(e, "Position")) };
                            foreach (XmlElement element in e.GetElementsByTagName("Element"))
                            {
                                string amount = element.HasAttribute("value") ? element.GetAttribute("value") : element.GetAttribute("text");
                                if (element.GetAttribute("type") == "add_chips")
                                    order.Chips += Int(amount);
                                else if (element.GetAttribute("type") == "add_cmp_tickets")
                                    order.Tickets += Int(amount);
                            }
                            orders.Add((Value(e, "Section"), order));
                        }
                        break;
                }
            }
            _gears = gears;
            _emotions = emotions;
            _rooms = rooms;
            _configs = configs;
            _competitions = competitions;
            _dailyBonus = orders.Where(o => o.Section == "dailybonus").Select(o => o.Order).ToList();
            _adsOrders = orders.Where(o => o.Section == "rewards").Select(o => o.Order).OrderBy(o => o.Position).ToList();
        }

        /// <summary>As the client reads a shop item: chips by default, a gold or rfp price instead when given.</summary>
        private static Entry Priced(XmlElement e, int id)
        {
            var entry = new Entry { Id = id, Price = Int(Value(e, "chips")) };
            if (Int(Value(e, "gold")) != 0)
            {
                entry.Price = Int(Value(e, "gold"));
                entry.Currency = GameCurrency.Gold;
            }
            if (Int(Value(e, "rfp")) != 0)
            {
                entry.Price = Int(Value(e, "rfp"));
                entry.Currency = GameCurrency.Rfp;
            }
            return entry;
        }

        private static string Value(XmlElement e, string child)
        {
            var element = e[child];
            return element != null ? element.GetAttribute("Value") : string.Empty;
        }

        private static int Int(string s)
        {
            int value;
            return int.TryParse(s, out value) ? value : 0;
        }
    }
}
