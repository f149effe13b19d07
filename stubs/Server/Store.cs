// Back-end replacement for the park's server: the in-memory state, seeded at start from seed.json beside the assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Channels;

namespace BrisaZo.Server
{
    public class User { public long Id; public string Name, Email, Password, AppleToken; public bool ByNotification, ByEmail, BySms; public List<string> DeviceTokens = new(); }
    public class Ticket
    {
        public string PassNumber, Barcode, FirstName, LastName, AdmId, Reference; public long? ClaimedBy; public byte[] Image; public bool IsSeasonPass; public DateTime TicketDate;
        public string FullName => $"{FirstName} {LastName}".Trim();
    }
    public class Booking { public string Reference, PurchaserFirstName; public int DayOffset; public List<Ticket> Tickets = new(); public List<Pass> Passes = new(); public HashSet<long> Claimants = new(); }
    public class Pass { public string TransactionNumber, Description, Reference, AttachedTo; public long LevelId; }
    public class Group { public string Barcode, Name; public long UserId; public List<string> Members = new(); }
    public class Level { public long LevelId; public string Title, ItemDescription; public decimal Price; public List<long> RideIds = new(); }
    public class Ride
    {
        public long Id, RideId; public string Name, Category, ImageUrl, Message, OnePriceString; public int Order, QueueTimeMinutes, SpeedyOneQueueTimeMinutes;
        public bool IsOpen, IsEnabled, IsEasyPass, HasRidePhotography, ShowMessage, ShowSpeedyOne, ShowEnso;
    }
    public class RideBooking { public long SpId, UserId, RideId; public int Type; public string Barcode, Reference; public double RideInMinutes; public DateTime RideDateTime; public List<string> Guests = new(); }
    public class SeasonPass { public string PassNo, FullName, ImageUrl; public long UserId; public int ValidDays; }
    public class ParkDate { public long Id; public int DayOffset; public string TimeFrom, TimeTo; public bool IsLocked, IsAtCapacity; }
    public class Visit { public string PassNo; public long DateId; }
    public class ParkEvent { public string Name, Type, Time, BgColourString, TextColourString, ImageUrl, VenueImageUrl, BookImageUrl, BookUrl; public bool IsBookable; }
    public class Note { public long Id, UserId; public string Title, Body, ImageUrl; public bool IsUnread; public int MinutesAgo; public DateTime CreatedAt; }
    public class Attraction { public string Code, Name, IconUrl; }
    public class Media { public string MediaId, AttractionCode, Prefix, Number, UniqueId; public int DayOffset, Hour; public DateTime Date; public bool IsLocked; public List<string> Accounts = new(); }
    public class PomAccount { public string AccountId; public long UserId; public List<string> UniqueIds = new(); public DateTime Created; }
    public class Payment { public string Id, Kind, Type, Next, Code, MediaId, UniqueId; public long UserId, RideId, LevelId, SpId; public List<string> Barcodes = new(); public bool Paid, Applied; }
    public class Grant { public string Id, AccountId; public long Created; public List<string> MediaIds; }
    public class Basket { public List<string> Guests; public long RideId; public string Product; }
    public class Settings { public string OperatorPin; public int QueueTickSeconds = 20, SecondsPerQueueMinute = 60, PhotoPageSize = 5; }
    public class VersionInfo { public string Required, Recommended; public bool PomvomStatus; }
    public class Colours { public string DateFree, DateBooked, DateLocked, DateAtCapacity, DayTicket, DayTicketText, SeasonPassTicket, SeasonPassTicketText; }

    public class Store
    {
        public VersionInfo Version; public Settings Settings; public Colours Colours;
        public List<User> Users = new(); public List<Ride> Rides = new(); public List<Level> Levels = new(); public List<Booking> Bookings = new();
        public List<Group> Groups = new(); public List<RideBooking> RideBookings = new(); public List<SeasonPass> SeasonPasses = new();
        public List<ParkDate> ParkDates = new(); public List<Visit> Visits = new(); public List<ParkEvent> Events = new(); public List<Note> Notifications = new();
        public List<Attraction> Attractions = new(); public List<string> Cards = new(); public List<PomAccount> PomvomAccounts = new(); public List<Media> Media = new();
        [JsonIgnore] public List<Pass> Passes = new(); [JsonIgnore] public List<Ticket> VisitTickets = new(); [JsonIgnore] public Dictionary<string, long> Tokens = new();
        [JsonIgnore] public Dictionary<string, Payment> Payments = new(); [JsonIgnore] public Dictionary<string, Basket> Baskets = new(); [JsonIgnore] public List<Grant> Entitlements = new();
        [JsonIgnore] public List<(long UserId, ChannelWriter<string> Writer)> Sockets = new(); [JsonIgnore] public DateTime Today = DateTime.Today;
        long lastId = 1000; int ticks;

        public static Store Load(string path)
        {
            var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
            foreach (var b in s.Bookings)
            {
                foreach (var t in b.Tickets) { t.Reference = b.Reference; t.TicketDate = s.Today.AddDays(b.DayOffset); if (t.ClaimedBy != null) b.Claimants.Add(t.ClaimedBy.Value); }
                foreach (var p in b.Passes) { p.Reference = b.Reference; s.Passes.Add(p); }
            }
            foreach (var r in s.RideBookings) { r.RideDateTime = DateTime.Now.AddSeconds(r.RideInMinutes * s.Settings.SecondsPerQueueMinute); r.Reference = "ST" + r.SpId; }
            foreach (var n in s.Notifications) n.CreatedAt = DateTime.Now.AddMinutes(-n.MinutesAgo);
            foreach (var m in s.Media) m.Date = s.Today.AddDays(m.DayOffset).AddHours(m.Hour);
            foreach (var a in s.PomvomAccounts) a.Created = DateTime.Now;
            foreach (var v in s.Visits) s.AddVisitTicket(s.SeasonPasses.First(p => p.PassNo == v.PassNo), s.ParkDates.First(d => d.Id == v.DateId));
            return s;
        }

        public long NextId() => ++lastId;
        public string NewToken(User u) { var t = Guid.NewGuid().ToString("N"); Tokens[t] = u.Id; return t; }
        public User UserFor(string authorization)
        {
            var token = authorization?.StartsWith("Bearer ") == true ? authorization.Substring(7).Trim() : null;
            return token != null && Tokens.TryGetValue(token, out var id) ? Users.FirstOrDefault(u => u.Id == id) : null;
        }

        public static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        public static string Fmt(DateTime d, string format) => d.ToString(format, CultureInfo.InvariantCulture);
        public Booking FindBooking(string reference) => Bookings.FirstOrDefault(b => Same(b.Reference, reference));
        public IEnumerable<Ticket> AllTickets() => Bookings.SelectMany(b => b.Tickets).Concat(VisitTickets);
        public IEnumerable<Ticket> MyTickets(long uid) => AllTickets().Where(t => t.ClaimedBy == uid);
        public Ticket TicketOf(string barcode) => AllTickets().FirstOrDefault(t => t.Barcode == barcode);
        public Ticket MyTicket(long uid, string barcode) => MyTickets(uid).FirstOrDefault(t => t.Barcode == barcode);
        public Pass PassOf(string barcode) => Passes.FirstOrDefault(p => p.AttachedTo == barcode);
        public bool Busy(string barcode) => RideBookings.Any(r => r.Barcode == barcode || r.Guests.Contains(barcode));
        public IEnumerable<Ticket> Ungrouped(long uid) => MyTickets(uid).Where(t => !t.IsSeasonPass && !Groups.Any(g => g.Members.Contains(t.Barcode)));
        public IEnumerable<Ticket> ValidForPurchase(long uid) => MyTickets(uid).Where(t => PassOf(t.Barcode) == null);
        public PomAccount AccountOf(long uid) => PomvomAccounts.FirstOrDefault(a => a.UserId == uid);

        public PomAccount AccountFor(long uid)
        {
            var a = AccountOf(uid);
            if (a == null) PomvomAccounts.Add(a = new PomAccount { AccountId = "PV" + NextId(), UserId = uid, Created = DateTime.Now });
            return a;
        }

        public Ticket AddVisitTicket(SeasonPass pass, ParkDate date)
        {
            var names = (pass.FullName ?? "").Split(' ', 2);
            var t = new Ticket { PassNumber = $"{pass.PassNo}-V{date.Id}", Barcode = $"{pass.PassNo}-V{date.Id}", FirstName = names[0], LastName = names.Length > 1 ? names[1] : "",
                AdmId = "Season pass visit", Reference = pass.PassNo, ClaimedBy = pass.UserId, IsSeasonPass = true, TicketDate = Today.AddDays(date.DayOffset) };
            VisitTickets.Add(t);
            return t;
        }

        public RideBooking AddRideBooking(long uid, int type, Ride ride, string barcode, List<string> guests, int minutes)
        {
            var spId = NextId();
            var r = new RideBooking { SpId = spId, UserId = uid, Type = type, RideId = ride.RideId, Barcode = barcode, Reference = "ST" + spId, Guests = guests,
                RideDateTime = DateTime.Now.AddSeconds(minutes * Settings.SecondsPerQueueMinute) };
            RideBookings.Add(r);
            return r;
        }

        public Payment NewPayment(long uid, string kind, string type, string next)
        {
            var p = new Payment { Id = Guid.NewGuid().ToString("N"), UserId = uid, Kind = kind, Type = type, Next = next };
            Payments[p.Id] = p;
            return p;
        }

        // What a paid purchase buys, applied once when the paid payment page is reached.
        public void Apply(Payment p)
        {
            if (p.Kind == "ride")
            {
                var ride = Rides.First(r => r.RideId == p.RideId);
                var type = p.Type == "enso" ? 1 : p.Type == "enso-vip" ? 2 : 0;
                p.SpId = AddRideBooking(p.UserId, type, ride, p.Code, p.Barcodes, type == 1 ? ride.QueueTimeMinutes : ride.SpeedyOneQueueTimeMinutes).SpId;
            }
            else if (p.Kind == "speedy-pass")
            {
                var level = Levels.First(l => l.LevelId == p.LevelId);
                foreach (var t in p.Barcodes.Select(b => MyTicket(p.UserId, b)).Where(t => t != null && PassOf(t.Barcode) == null))
                {
                    Passes.Add(new Pass { TransactionNumber = "TX" + NextId(), Description = level.Title, LevelId = level.LevelId, Reference = t.Reference, AttachedTo = t.Barcode });
                }
            }
            else
            {
                var account = AccountFor(p.UserId);
                var bought = Media.Where(m => m.MediaId == p.MediaId || (p.UniqueId != null && m.UniqueId == p.UniqueId)).ToList();
                if (p.UniqueId != null && !account.UniqueIds.Contains(p.UniqueId)) account.UniqueIds.Add(p.UniqueId);
                foreach (var m in bought.Where(m => !m.Accounts.Contains(account.AccountId))) m.Accounts.Add(account.AccountId);
                var days = bought.Select(m => m.Date.Date).ToList();
                var unlocked = Media.Where(m => bought.Contains(m) || (m.Accounts.Contains(account.AccountId) && days.Contains(m.Date.Date))).ToList();
                unlocked.ForEach(m => m.IsLocked = false);
                Entitlements.Add(new Grant { Id = p.Id, AccountId = account.AccountId, Created = DateTimeOffset.Now.ToUnixTimeMilliseconds(), MediaIds = unlocked.Select(m => m.MediaId).ToList() });
            }
        }

        // The queue-time timer: moves the waits of the open rides and tells every connected app.
        public void Tick()
        {
            lock (this)
            {
                ticks++;
                var step = new[] { 5, -5, 10, -5, -5 };
                var i = 0;
                foreach (var r in Rides.Where(r => r.IsOpen && r.QueueTimeMinutes >= 5))
                {
                    r.QueueTimeMinutes = Math.Clamp(r.QueueTimeMinutes + step[(ticks + i++) % step.Length], 5, 120);
                }
                foreach (var s in Sockets) s.Writer.TryWrite("queues_updated");
            }
        }

        public void Notify(long uid, string message)
        {
            foreach (var s in Sockets.Where(s => s.UserId == uid)) s.Writer.TryWrite(message);
        }
    }
}
