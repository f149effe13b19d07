// Back-end replacement for the park's server: every app endpoint under /api/app/v2, the payment page, photo files, the WebSocket channel and the test hooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BrisaZo.Server
{
    public static class ServerApp
    {
        const string Root = "/api/app/v2";
        static readonly List<Store> stores = new();
        static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        // Builds the server on url (e.g. http://127.0.0.1:5080), seeds fresh state from seed.json, starts it and returns it.
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var s = Store.Load(Path.Combine(Path.GetDirectoryName(typeof(ServerApp).Assembly.Location), "seed.json"));
            lock (stores) stores.Add(s);
            app.UseWebSockets();
            MapEndpoints(app, s);
            var timer = new Timer(_ => s.Tick(), null, s.Settings.QueueTickSeconds * 1000, s.Settings.QueueTickSeconds * 1000);
            app.Lifetime.ApplicationStopping.Register(() =>
            {
                timer.Dispose();
                lock (stores) stores.Remove(s);
                lock (s) s.Sockets.ForEach(x => x.Writer.TryComplete());
            });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        // Raised with each new payment page address before it is returned, so that a test's own handler can pay it.
        public static event Action<string> PaymentCreated;

        static IResult PaymentPage(string url)
        {
            PaymentCreated?.Invoke(url);
            return Ok(new { url });
        }

        // A test's own call: the app version that the running servers now require.
        public static void RequireVersion(string version)
        {
            lock (stores)
            {
                foreach (var s in stores) lock (s) s.Version.Required = version;
            }
        }

        // A test's own call: the time at which the queue for this eTicket's ride bookings finishes (a queue held up or moving on).
        public static void SetRideTime(string barcode, DateTime rideDateTime)
        {
            lock (stores)
            {
                foreach (var s in stores) lock (s) s.RideBookings.Where(r => r.Barcode == barcode).ToList().ForEach(r => r.RideDateTime = rideDateTime);
            }
        }

        // A test's own call: marks the payment behind this payment page address as paid.
        public static void MarkPaid(string paymentUrl)
        {
            var id = paymentUrl.TrimEnd('/').Split('/').Last();
            lock (stores)
            {
                foreach (var s in stores) lock (s) if (s.Payments.TryGetValue(id, out var p)) p.Paid = true;
            }
        }

        class Call
        {
            public HttpContext Http; public User User; public JsonObject Body;
            public long Uid => User.Id;
            public string Q(string k) => Http.Request.Query.TryGetValue(k, out var v) ? v.ToString() : null;
            public string P(string k) => Http.Request.RouteValues[k]?.ToString();
            public string B(string k) => Body[k] is JsonValue v ? v.ToString() : null;
            public long N(string k) => long.TryParse(B(k), out var n) ? n : 0;
            public List<string> Bs(string k) => Body[k] is JsonArray a ? a.Where(x => x != null).Select(x => x.ToString()).ToList() : new List<string>();
            public string Url(string rel) => rel == null || rel.StartsWith("http") ? rel : $"{Http.Request.Scheme}://{Http.Request.Host}{Root}/{rel}";
        }

        // Answers are serialized at once, while the state lock is held.
        static IResult Ok(object o, int status = 200) => Results.Text(JsonSerializer.Serialize(o, Web), "application/json; charset=utf-8", null, status);
        static IResult Fail(string field, string message) => Ok(new { message, errors = new Dictionary<string, string[]> { [field] = new[] { message } } }, 422);
        static IResult Missing(string message) => Ok(new { message, statusCode = 404 }, 404);

        static async Task<JsonObject> ReadBody(HttpRequest r)
        {
            try
            {
                var text = await new StreamReader(r.Body).ReadToEndAsync();
                return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject ?? new JsonObject();
            }
            catch (Exception)
            {
                return new JsonObject();
            }
        }

        static void MapEndpoints(WebApplication app, Store s)
        {
            void On(string method, string path, Func<Call, IResult> handler, bool anon = false)
            {
                app.MapMethods(Root + path, new[] { method }, async (HttpContext http) =>
                {
                    var body = await ReadBody(http.Request);
                    lock (s)
                    {
                        var user = s.UserFor(http.Request.Headers.Authorization.ToString());
                        if (user == null && !anon) return Ok(new { message = "Unauthenticated." }, 401);
                        return handler(new Call { Http = http, User = user, Body = body });
                    }
                });
            }

            object TicketJson(Call c, Ticket t)
            {
                var pass = s.PassOf(t.Barcode);
                return new
                {
                    reference = t.Reference, passNumber = t.PassNumber, barcode = t.Barcode, ticketDate = t.TicketDate, ticketDateString = Store.Fmt(t.TicketDate, "ddd d MMM yyyy"),
                    firstName = t.FirstName, lastName = t.LastName, fullName = t.FullName, isClaimed = t.ClaimedBy == c.Uid, isLocked = t.ClaimedBy != null && t.ClaimedBy != c.Uid,
                    isSpeedyPassAttached = pass != null, speedyPassDescription = pass?.Description, isSeasonPass = t.IsSeasonPass, admId = t.AdmId, image = t.Image,
                    imageUrl = c.Url("image/" + t.Barcode), backgroundColor = t.IsSeasonPass ? s.Colours.SeasonPassTicket : s.Colours.DayTicket,
                    textColor = t.IsSeasonPass ? s.Colours.SeasonPassTicketText : s.Colours.DayTicketText
                };
            }
            object GroupJson(Call c, Group g)
            {
                var members = g.Members.Select(b => s.TicketOf(b)).ToList();
                return new { barcode = g.Barcode, name = g.Name, fullName = g.Name, ticketDate = members[0].TicketDate, members = members.Select(t => TicketJson(c, t)) };
            }
            object BookingJson(Call c, RideBooking r)
            {
                var ride = s.Rides.First(x => x.RideId == r.RideId);
                var first = s.TicketOf(r.Guests.FirstOrDefault());
                var left = (r.RideDateTime - DateTime.Now).TotalSeconds;
                return new
                {
                    spId = r.SpId, barcode = r.Barcode, speedyPassType = r.Type, stReference = r.Reference, rideDateTime = r.RideDateTime, isEnso = r.Type == 1 || r.Type == 2,
                    queuingFinished = left <= 0, queueMins = left <= 0 ? 0 : (int)Math.Ceiling(left / s.Settings.SecondsPerQueueMinute), rideName = ride.Name,
                    rideImageUrl = c.Url(ride.ImageUrl), rideId = r.RideId, fullName = (first?.FullName ?? r.Barcode) + (r.Guests.Count > 1 ? $" +{r.Guests.Count - 1}" : "")
                };
            }
            object MediaJson(Call c, Media m) => new
            {
                mediaId = m.MediaId, url = c.Url($"photos/{m.MediaId}.png"), mediumUrl = c.Url($"photos/{m.MediaId}-medium.png"), date = m.Date, isLocked = m.IsLocked,
                attractionCode = m.AttractionCode, referenceNumber = m.Number
            };
            object AccountJson(PomAccount a)
            {
                var ms = new DateTimeOffset(a.Created).ToUnixTimeMilliseconds();
                return new { accountId = a.AccountId, phone = a.UserId.ToString(), accountType = "app", uniqueIds = a.UniqueIds, created = ms, modified = ms, lastLoginTime = ms,
                    marketingSmsScheduled = false, enableMarketing = false, notifyBySms = false };
            }
            PomAccount MyAccount(Call c, string id) => s.PomvomAccounts.FirstOrDefault(a => a.AccountId == id && a.UserId == c.Uid);

            // Accounts
            On("GET", "/version", c => Ok(new { required = s.Version.Required, recommended = s.Version.Recommended, pomvom_status = s.Version.PomvomStatus }), true);
            On("POST", "/login", c =>
            {
                var u = s.Users.FirstOrDefault(x => Store.Same(x.Email, c.B("email")));
                if (u == null || u.Password == null || u.Password != c.B("password")) return Fail("email", "These credentials do not match our records.");
                return Ok(new { user_id = u.Id, token = s.NewToken(u), email = u.Email });
            }, true);
            On("POST", "/login/apple", c =>
            {
                var token = c.B("token");
                if (string.IsNullOrWhiteSpace(token)) return Fail("token", "The Apple sign-in token is required.");
                var u = s.Users.FirstOrDefault(x => x.AppleToken == token);
                if (u == null) s.Users.Add(u = new User { Id = s.NextId(), Name = "Apple User", Email = token + "@apple.brisazo.test", AppleToken = token, ByNotification = true });
                return Ok(new { user_id = u.Id, token = s.NewToken(u), email = u.Email });
            }, true);
            On("POST", "/register", c =>
            {
                string name = c.B("name")?.Trim(), email = c.B("email")?.Trim(), password = c.B("password");
                if (string.IsNullOrEmpty(name)) return Fail("name", "The name field is required.");
                if (email == null || !email.Contains('@')) return Fail("email", "The email must be a valid email address.");
                if (s.Users.Any(x => Store.Same(x.Email, email))) return Fail("email", "The email has already been taken.");
                if (password == null || password.Length < 8) return Fail("password", "The password must be at least 8 characters.");
                var u = new User { Id = s.NextId(), Name = name, Email = email, Password = password, ByNotification = true };
                s.Users.Add(u);
                return Ok(new { user_id = u.Id, token = s.NewToken(u), email = u.Email });
            }, true);
            On("GET", "/notification-preferences", c => Ok(new { by_notification = c.User.ByNotification, by_email = c.User.ByEmail, by_sms = c.User.BySms }));
            On("POST", "/notification-preferences", c =>
            {
                c.User.ByNotification = c.B("by_notification") == "true";
                c.User.ByEmail = c.B("by_email") == "true";
                c.User.BySms = c.B("by_sms") == "true";
                var token = c.B("device_token");
                if (!string.IsNullOrEmpty(token) && !c.User.DeviceTokens.Contains(token)) c.User.DeviceTokens.Add(token);
                return Ok(new { });
            });
            On("DELETE", "/account/delete", c =>
            {
                s.Users.Remove(c.User);
                foreach (var t in s.Tokens.Where(x => x.Value == c.Uid).Select(x => x.Key).ToList()) s.Tokens.Remove(t);
                return Ok(new { });
            });
            On("POST", "/account/change-password", c =>
            {
                if (c.User.Password == null || c.B("old_password") != c.User.Password) return Fail("old_password", "The current password is incorrect.");
                var password = c.B("password");
                if (password == null || password.Length < 8) return Fail("password", "The password must be at least 8 characters.");
                if (password != c.B("confirm_password")) return Fail("confirm_password", "The passwords do not match.");
                c.User.Password = password;
                return Ok(new { });
            });
            On("GET", "/account/get-email", c => Ok(new { email = c.User.Email }));

            // eTickets, claims and groups
            On("POST", "/eticket/claim", c =>
            {
                var b = s.FindBooking(c.B("reference"));
                if (b == null || !Store.Same(b.PurchaserFirstName, c.B("purchaser_firstname"))) return Fail("reference", "No booking matches that reference and first name.");
                b.Claimants.Add(c.Uid);
                var collected = b.Tickets.Count(t => t.ClaimedBy != null);
                return Ok(new { reference = b.Reference, total_tickets = b.Tickets.Count, un_collected = b.Tickets.Count - collected, collected_tickets = collected });
            });
            Func<Call, IResult> items = c =>
            {
                var b = c.B("reference") != null ? s.FindBooking(c.B("reference")) : s.Bookings.FirstOrDefault(x => x.Tickets.Any(t => t.PassNumber == c.B("ticket_num")));
                if (b == null || !b.Claimants.Contains(c.Uid)) return Fail("reference", "Claim this booking with its reference and first name first.");
                var collected = b.Tickets.Count(t => t.ClaimedBy != null);
                return Ok(new
                {
                    reference = b.Reference, ticketDate = Store.Fmt(s.Today.AddDays(b.DayOffset), "ddd d MMM yyyy"), can_create_group = false, groups = new object[0],
                    items = b.Tickets.OrderBy(t => t.ClaimedBy != null && t.ClaimedBy != c.Uid).Select(t => TicketJson(c, t)), total_tickets = b.Tickets.Count,
                    uncollected_tickets = b.Tickets.Count - collected
                });
            };
            On("GET", "/eticket/items", items);
            On("POST", "/eticket/items", items);
            On("POST", "/eticket/items/add-guest-details", c =>
            {
                var b = s.FindBooking(c.B("reference"));
                var t = b?.Tickets.FirstOrDefault(x => x.PassNumber == c.B("pass_no"));
                if (t == null || !b.Claimants.Contains(c.Uid)) return Fail("pass_no", "This eTicket was not found in your booking.");
                if (t.ClaimedBy != null && t.ClaimedBy != c.Uid) return Fail("pass_no", "This eTicket has already been claimed.");
                if (string.IsNullOrWhiteSpace(c.B("first_name"))) return Fail("first_name", "The first name field is required.");
                if (string.IsNullOrWhiteSpace(c.B("last_name"))) return Fail("last_name", "The last name field is required.");
                byte[] image = t.Image;
                try
                {
                    if (!string.IsNullOrEmpty(c.B("base64_image"))) image = Convert.FromBase64String(c.B("base64_image"));
                }
                catch (FormatException)
                {
                    return Fail("base64_image", "The photo could not be read.");
                }
                if (image == null) return Fail("base64_image", "A photo is required.");
                var isNew = t.ClaimedBy == null;
                t.ClaimedBy = c.Uid; t.FirstName = c.B("first_name").Trim(); t.LastName = c.B("last_name").Trim(); t.Image = image;
                if (isNew) s.Notify(c.Uid, "ticket_created");
                return Ok(new { });
            });
            On("GET", "/eticket/get-etickets", c => Ok(new
            {
                items = s.MyTickets(c.Uid).Select(t => TicketJson(c, t)), groups = s.Groups.Where(g => g.UserId == c.Uid).Select(g => GroupJson(c, g)),
                can_create_group = s.Ungrouped(c.Uid).GroupBy(t => t.TicketDate.Date).Any(x => x.Count() >= 2), total_tickets = s.MyTickets(c.Uid).Count()
            }));
            On("GET", "/eticket/group-options", c =>
            {
                var free = s.Ungrouped(c.Uid).Select(t => TicketJson(c, t)).ToList();
                return Ok(new { groupLeaders = free, items = free });
            });
            On("POST", "/eticket/create-group", c =>
            {
                var name = c.B("groupName")?.Trim();
                if (name == null || name.Length < 3) return Fail("groupName", "The group name must be at least 3 characters.");
                var free = s.Ungrouped(c.Uid).ToList();
                var leader = free.FirstOrDefault(t => t.Barcode == c.B("groupLeader"));
                if (leader == null) return Fail("groupLeader", "Choose a group leader from your eTickets.");
                var members = new[] { leader.Barcode }.Concat(c.Bs("groupMembers")).Distinct().Select(b => free.FirstOrDefault(t => t.Barcode == b)).ToList();
                if (members.Any(m => m == null)) return Fail("groupMembers", "Some of these eTickets cannot join a group.");
                if (members.Any(m => m.TicketDate.Date != leader.TicketDate.Date)) return Fail("groupMembers", "Every member needs an eTicket for the same day.");
                if (members.Count < 2) return Fail("groupMembers", "Choose at least one member besides the leader.");
                s.Groups.Add(new Group { Barcode = "BZG" + s.NextId(), Name = name, UserId = c.Uid, Members = members.Select(m => m.Barcode).ToList() });
                s.Notify(c.Uid, "group_created");
                return Ok(new { });
            });

            // Speedy passes of a booking, attach and detach
            On("GET", "/speedypass/items", c =>
            {
                var b = s.FindBooking(c.Q("reference"));
                if (b == null || !b.Claimants.Contains(c.Uid)) return Fail("reference", "Claim this booking with its reference and first name first.");
                return Ok(new
                {
                    reference = b.Reference,
                    items = s.Passes.Where(p => p.Reference == b.Reference).Select(p => new { transactionNumber = p.TransactionNumber, description = p.Description, isAttached = p.AttachedTo != null, levelId = p.LevelId })
                });
            });
            On("POST", "/speedypass/attach", c =>
            {
                var t = s.MyTicket(c.Uid, c.B("barcode"));
                if (t == null) return Fail("barcode", "Claim this eTicket first.");
                if (s.PassOf(t.Barcode) != null) return Fail("barcode", "This eTicket already has a speedy pass.");
                var p = s.Passes.FirstOrDefault(x => x.TransactionNumber == c.B("trans_no") && x.AttachedTo == null && x.Reference == t.Reference);
                if (p == null) return Fail("trans_no", "No free speedy pass of that transaction in this booking.");
                p.AttachedTo = t.Barcode;
                return Ok(new { });
            });
            On("POST", "/speedypass/detach", c =>
            {
                var p = s.MyTicket(c.Uid, c.B("barcode")) == null ? null : s.PassOf(c.B("barcode"));
                if (p == null) return Fail("barcode", "This eTicket has no speedy pass.");
                p.AttachedTo = null;
                return Ok(new { });
            });

            // Speedy pass rides, bookings, ride times, collection and cancellation
            On("GET", "/speedypass/get-etickets", c => Ok(s.MyTickets(c.Uid).Where(t => s.PassOf(t.Barcode) != null && !s.Busy(t.Barcode))
                .Select(t => new { barcode = t.Barcode, levelId = s.PassOf(t.Barcode).LevelId, fullName = t.FullName, description = s.PassOf(t.Barcode).Description })));
            On("GET", "/speedypass/get-rides", c =>
            {
                var pass = s.MyTicket(c.Uid, c.Q("barcode")) == null ? null : s.PassOf(c.Q("barcode"));
                if (pass == null) return Fail("barcode", "This eTicket has no speedy pass.");
                var level = s.Levels.First(l => l.LevelId == pass.LevelId);
                return Ok(s.Rides.Where(r => r.IsOpen && r.IsEnabled && level.RideIds.Contains(r.RideId)).OrderBy(r => r.Order)
                    .Select(r => new { rideId = r.RideId, name = r.Name, imageUrl = c.Url(r.ImageUrl), category = r.Category, queueTimeMinutes = r.QueueTimeMinutes }));
            });
            On("POST", "/speedypass/book-ride", c =>
            {
                var t = s.MyTicket(c.Uid, c.B("barcode"));
                var pass = t == null ? null : s.PassOf(t.Barcode);
                if (pass == null) return Fail("barcode", "This eTicket has no speedy pass.");
                if (s.Busy(t.Barcode)) return Fail("barcode", "This eTicket already has an active booking.");
                var level = s.Levels.First(l => l.LevelId == pass.LevelId);
                var ride = s.Rides.FirstOrDefault(r => r.RideId == c.N("rideId") && r.IsOpen && r.IsEnabled && level.RideIds.Contains(r.RideId));
                if (ride == null) return Fail("rideId", "This ride cannot be booked with this speedy pass.");
                return Ok(new { id = s.AddRideBooking(c.Uid, 3, ride, t.Barcode, new List<string> { t.Barcode }, ride.QueueTimeMinutes).SpId });
            });
            On("GET", "/speedypass/get-active-bookings", c =>
            {
                var list = s.RideBookings.Where(r => r.UserId == c.Uid).Select(r => BookingJson(c, r)).ToList();
                return Ok(new { purchase_speedy_pass = s.ValidForPurchase(c.Uid).Any(), has_bookings = list.Count > 0, bookings = list });
            });
            On("GET", "/speedypass/get-booking-ride-time", c =>
            {
                var r = s.RideBookings.Where(x => x.UserId == c.Uid && x.Barcode == c.Q("barcode")).OrderByDescending(x => x.SpId).FirstOrDefault();
                if (r == null) return Fail("barcode", "This eTicket has no active booking.");
                var now = DateTime.Now;
                return Ok(new { serverDateTime = now, rideDateTime = r.RideDateTime < now ? now : r.RideDateTime, queuingFinished = now >= r.RideDateTime });
            });
            On("POST", "/speedypass/cancel-booking", c =>
            {
                var r = s.RideBookings.FirstOrDefault(x => x.UserId == c.Uid && x.SpId == c.N("spId"));
                if (r == null) return Fail("spId", "This booking was not found.");
                if (r.Type != 3) return Fail("spId", "Paid ride bookings cannot be cancelled.");
                s.RideBookings.Remove(r);
                return Ok(new { });
            });
            Func<Call, bool, IResult> collect = (c, withPin) =>
            {
                var r = s.RideBookings.FirstOrDefault(x => x.UserId == c.Uid && x.SpId == c.N("spId"));
                if (r == null) return Fail("spId", "This booking was not found.");
                var ride = s.Rides.First(x => x.RideId == r.RideId);
                if (withPin && c.B("op_pin") != s.Settings.OperatorPin) return Fail("op_pin", "The operator PIN is not correct.");
                if (c.N("rideId") != r.RideId) return Fail("rideId", $"This booking is for {ride.Name}.");
                if (DateTime.Now < r.RideDateTime) return Fail("spId", "Your ride time has not arrived yet.");
                s.RideBookings.Remove(r);
                return Ok(new
                {
                    rideName = ride.Name, rideDateString = Store.Fmt(r.RideDateTime, "ddd d MMM yyyy @ h:mm tt"), updatedAgo = "Collected just now",
                    guests = r.Guests.Select(b => new { fullName = s.TicketOf(b)?.FullName ?? b, imageUrl = c.Url("image/" + b) })
                });
            };
            On("POST", "/speedypass/collect-booking", c => collect(c, false));
            On("POST", "/speedypass/collect-booking-pin", c => collect(c, true));

            // Queue times, Enso / Speedy One tickets and checks, ride payments
            On("GET", "/queue-times", c => Ok(s.Rides.OrderBy(r => r.Order).Select(r => new
            {
                id = r.Id, rideId = r.RideId, ride = r.Name, order = r.Order, queueTimeMinutes = r.QueueTimeMinutes, isOpen = r.IsOpen, isClosed = !r.IsOpen, isEnabled = r.IsEnabled,
                isEasyPass = r.IsEasyPass, hasRidePhotography = r.HasRidePhotography, showMessage = r.ShowMessage, message = r.Message, showSpeedyOne = r.ShowSpeedyOne,
                speedyOneQueueTimeMinutes = r.SpeedyOneQueueTimeMinutes, onePriceString = r.OnePriceString, showEnso = r.ShowEnso, imageUrl = c.Url(r.ImageUrl), category = r.Category
            })));
            Func<Call, IResult> rideTickets = c => Ok(new
            {
                groups = s.Groups.Where(g => g.UserId == c.Uid && !g.Members.Any(s.Busy)).Select(g => new { barcode = g.Barcode, fullName = g.Name }),
                items = s.MyTickets(c.Uid).Where(t => !s.Busy(t.Barcode)).Select(t => new
                {
                    barcode = t.Barcode, fullName = t.FullName,
                    speedyPass = s.PassOf(t.Barcode) is Pass p ? new { transactionNumber = p.TransactionNumber, description = p.Description, isAttached = true } : null
                })
            });
            On("GET", "/enso/get-etickets", rideTickets);
            On("GET", "/speedyone/get-etickets", rideTickets);
            Func<Call, string, IResult> check = (c, product) =>
            {
                var ride = s.Rides.FirstOrDefault(r => r.RideId == c.N("rideId"));
                if (ride == null || !ride.IsOpen || !(product == "speedy-one" ? ride.ShowSpeedyOne : ride.ShowEnso)) return Fail("rideId", "This ride cannot be booked for " + product + " now.");
                var codes = c.Bs("barcodes");
                if (codes.Count == 0) return Fail("barcodes", "Choose at least one guest.");
                var guests = new List<string>();
                foreach (var code in codes)
                {
                    var g = s.Groups.FirstOrDefault(x => x.UserId == c.Uid && x.Barcode == code);
                    if (g != null && codes.Count > 1) return Fail("barcodes", "A group is booked on its own.");
                    if (g != null) guests.AddRange(g.Members);
                    else if (s.MyTicket(c.Uid, code) != null) guests.Add(code);
                    else return Fail("barcodes", $"The eTicket {code} is not in your wallet.");
                }
                if (guests.Any(s.Busy)) return Fail("barcodes", "A guest already has an active ride booking.");
                s.Baskets[codes[0]] = new Basket { Guests = guests.Distinct().ToList(), RideId = ride.RideId, Product = product };
                return Ok(new { barcode = codes[0], rideId = ride.RideId });
            };
            On("POST", "/enso/check-etickets", c => check(c, c.Q("vip") == "1" ? "enso-vip" : "enso"));
            On("POST", "/speedyone/check-etickets", c => check(c, "speedy-one"));
            On("POST", "/purchase", c =>
            {
                var basket = s.Baskets.TryGetValue(c.B("barcode") ?? "", out var b) && b.RideId == c.N("rideId") ? b : null;
                if (basket == null) return Fail("barcode", "Check the guests for this ride first.");
                if (c.B("purchase_type") != basket.Product) return Fail("purchase_type", "The purchase type does not match the checked guests.");
                var p = s.NewPayment(c.Uid, "ride", basket.Product, "booking");
                p.Code = c.B("barcode"); p.RideId = basket.RideId; p.Barcodes = basket.Guests;
                s.Baskets.Remove(p.Code);
                return PaymentPage(c.Url("pay/" + p.Id));
            });

            // Speedy pass purchase
            On("GET", "/speedypass/purchase/get-levels", c => Ok(s.Levels.Select(l => new { levelId = l.LevelId, title = l.Title, itemDescription = l.ItemDescription, price = l.Price })));
            On("GET", "/speedypass/purchase/get-valid-etickets", c => Ok(s.ValidForPurchase(c.Uid).Select(t => new { barcode = t.Barcode, fullName = t.FullName, image = t.Image })));
            On("POST", "/purchase/speedy-pass", c =>
            {
                var level = s.Levels.FirstOrDefault(l => l.LevelId == c.N("level_id"));
                if (level == null) return Fail("level_id", "Choose a speedy pass level.");
                var codes = c.Bs("barcodes");
                if (codes.Count == 0) return Fail("barcodes", "Choose at least one eTicket.");
                if (codes.Except(s.ValidForPurchase(c.Uid).Select(t => t.Barcode)).Any()) return Fail("barcodes", "Some of these eTickets cannot take a speedy pass.");
                var p = s.NewPayment(c.Uid, "speedy-pass", "speedy-pass", "dashboard");
                p.LevelId = level.LevelId; p.Barcodes = codes.Distinct().ToList();
                return PaymentPage(c.Url("pay/" + p.Id));
            });

            // Season passes
            On("GET", "/season-pass/get", c => Ok(s.SeasonPasses.Where(p => p.UserId == c.Uid)
                .Select(p => new { passNo = p.PassNo, fullName = p.FullName, imageSource = c.Url(p.ImageUrl), validUntil = s.Today.AddDays(p.ValidDays) })));
            On("GET", "/season-pass/check", c => Ok(new { has_sp = s.SeasonPasses.Any(p => p.UserId == c.Uid) }));
            On("GET", "/season-pass/get-dates", c =>
            {
                var pass = s.SeasonPasses.FirstOrDefault(p => p.UserId == c.Uid && p.PassNo == c.Q("pass_no"));
                if (pass == null) return Fail("pass_no", "This season pass was not found.");
                return Ok(s.ParkDates.OrderBy(d => d.DayOffset).Select(d =>
                {
                    var booked = s.Visits.Any(v => v.PassNo == pass.PassNo && v.DateId == d.Id);
                    return new
                    {
                        id = d.Id, date = s.Today.AddDays(d.DayOffset), openDateString = Store.Fmt(s.Today.AddDays(d.DayOffset), "dddd d MMMM yyyy"), timeFromString = d.TimeFrom,
                        timeToString = d.TimeTo, isLocked = d.IsLocked, isAtCapacity = d.IsAtCapacity, isBooked = booked,
                        backgroundColor = booked ? s.Colours.DateBooked : d.IsLocked ? s.Colours.DateLocked : d.IsAtCapacity ? s.Colours.DateAtCapacity : s.Colours.DateFree
                    };
                }));
            });
            On("POST", "/season-pass/new-visit", c =>
            {
                var pass = s.SeasonPasses.FirstOrDefault(p => p.UserId == c.Uid && p.PassNo == c.B("pass_no"));
                if (pass == null) return Fail("pass_no", "This season pass was not found.");
                var date = s.ParkDates.FirstOrDefault(d => d.Id == c.N("date_id"));
                if (date == null || date.IsLocked) return Fail("date_id", "This date cannot be booked.");
                if (date.IsAtCapacity) return Fail("date_id", "This date is fully booked.");
                if (s.Visits.Any(v => v.PassNo == pass.PassNo && v.DateId == date.Id)) return Fail("date_id", "You have already booked this date.");
                s.Visits.Add(new Visit { PassNo = pass.PassNo, DateId = date.Id });
                s.AddVisitTicket(pass, date);
                s.Notify(c.Uid, "ticket_created");
                return Ok(new { });
            });

            // Events and notifications
            On("GET", "/whats-on", c => Ok(s.Events.Select(e => new
            {
                name = e.Name, type = e.Type, time = e.Time, bgColourString = e.BgColourString, textColourString = e.TextColourString, imageUrl = c.Url(e.ImageUrl),
                venueImageUrl = c.Url(e.VenueImageUrl), bookImageUrl = c.Url(e.BookImageUrl), isBookable = e.IsBookable, bookUrl = e.BookUrl
            })));
            On("GET", "/notifications", c => Ok(s.Notifications.Where(n => n.UserId == c.Uid).OrderByDescending(n => n.CreatedAt)
                .Select(n => new { id = n.Id, title = n.Title, body = n.Body, imageUrl = c.Url(n.ImageUrl), isUnread = n.IsUnread, createdAt = n.CreatedAt })));
            On("POST", "/notifications/read", c =>
            {
                var n = s.Notifications.FirstOrDefault(x => x.UserId == c.Uid && x.Id == c.N("notification_id"));
                if (n == null) return Fail("notification_id", "This notification was not found.");
                n.IsUnread = false;
                return Ok(new { });
            });
            On("GET", "/notifications/unread", c => Ok(new { unread = s.Notifications.Count(n => n.UserId == c.Uid && n.IsUnread) }));

            // Photos: the app's own endpoints
            On("POST", "/account/get-pomvom-account", c => Ok(new { accountId = s.AccountFor(c.Uid).AccountId }));
            On("GET", "/get-pomvom-rides", c => Ok(new { attractionCodes = s.Attractions.Select(a => new { code = a.Code, name = a.Name, iconUrl = c.Url(a.IconUrl) }) }));
            On("POST", "/purchase/pomvom", c =>
            {
                var account = s.AccountFor(c.Uid);
                var p = s.NewPayment(c.Uid, "pomvom", "pomvom", "photos");
                if (c.B("mediaId") != null)
                {
                    var m = s.Media.FirstOrDefault(x => x.MediaId == c.B("mediaId") && x.Accounts.Contains(account.AccountId));
                    if (m == null) return Fail("mediaId", "This photo is not in your account.");
                    if (!m.IsLocked) return Fail("mediaId", "This photo is already unlocked.");
                    p.MediaId = m.MediaId;
                }
                else if (s.Cards.Contains(c.B("uniqueId") ?? "")) p.UniqueId = c.B("uniqueId");
                else return Fail("uniqueId", "This photo card was not found.");
                return PaymentPage(c.Url("pay/" + p.Id));
            });

            // Photos: the photo service under /pomvom
            On("GET", "/pomvom/accounts", c =>
            {
                if (c.Q("uniqueId") != null)
                {
                    var card = c.Q("uniqueId").Trim();
                    if (!s.Cards.Contains(card)) return Missing("No photo card has this code.");
                    return Ok(new { accountId = card, phone = (string)null, accountType = "card", uniqueIds = new[] { card }, created = 0, modified = 0, lastLoginTime = 0,
                        marketingSmsScheduled = false, enableMarketing = false, notifyBySms = false });
                }
                var a = s.AccountOf(c.Uid);
                return a != null && c.Q("phone") == c.Uid.ToString() ? Ok(AccountJson(a)) : Missing("No photo account was found.");
            });
            On("POST", "/pomvom/accounts", c =>
            {
                if (c.B("phone") != c.Uid.ToString()) return Fail("phone", "A photo account is made for your own user only.");
                return Ok(new { accountId = s.AccountFor(c.Uid).AccountId });
            });
            On("GET", "/pomvom/accounts/{accountId}", c => MyAccount(c, c.P("accountId")) is PomAccount a ? Ok(AccountJson(a)) : Missing("No photo account was found."));
            On("PUT", "/pomvom/accounts/{accountId}", c =>
            {
                var a = MyAccount(c, c.P("accountId"));
                var card = c.B("uniqueId")?.Trim();
                if (a == null) return Missing("No photo account was found.");
                if (card == null || !s.Cards.Contains(card)) return Missing("No photo card has this code.");
                if (!a.UniqueIds.Contains(card)) a.UniqueIds.Add(card);
                foreach (var m in s.Media.Where(m => m.UniqueId == card && !m.Accounts.Contains(a.AccountId))) m.Accounts.Add(a.AccountId);
                return Ok(new { message = "Media added to account", statusCode = 200 });
            });
            On("GET", "/pomvom/media/accounts/{accountId}", c =>
            {
                var id = c.P("accountId");
                List<Media> list;
                if (MyAccount(c, id) is PomAccount a) list = s.Media.Where(m => m.Accounts.Contains(a.AccountId)).ToList();
                else if (s.Cards.Contains(id) && c.Q("accountId") == id) list = s.Media.Where(m => m.UniqueId == id).ToList();
                else return Missing("No photo account was found.");
                var page = Math.Max(1, int.TryParse(c.Q("pageNumber"), out var n) ? n : 1);
                var size = s.Settings.PhotoPageSize;
                var shown = list.OrderByDescending(m => m.Date).ThenBy(m => m.MediaId).Skip((page - 1) * size).Take(size);
                return Ok(new { more = list.Count > page * size, media = shown.Select(m => MediaJson(c, m)) });
            });
            Func<Call, bool, IResult> changeMedia = (c, add) =>
            {
                var a = MyAccount(c, c.P("accountId"));
                if (a == null) return Missing("No photo account was found.");
                var found = c.Bs("mediaIds").Select(id => s.Media.FirstOrDefault(m => m.MediaId == id)).ToList();
                if (found.Count == 0 || found.Any(m => m == null)) return Missing("No photo has this id.");
                foreach (var m in found)
                {
                    if (add && !m.Accounts.Contains(a.AccountId)) m.Accounts.Add(a.AccountId);
                    if (!add) m.Accounts.Remove(a.AccountId);
                }
                return Ok(new { message = add ? "Media added to account" : "Media removed from account", statusCode = 200 });
            };
            On("POST", "/pomvom/media/accounts/{accountId}", c => changeMedia(c, true));
            On("DELETE", "/pomvom/media/accounts/{accountId}", c => changeMedia(c, false));
            On("GET", "/pomvom/media/code", c =>
            {
                if (MyAccount(c, c.Q("accountId")) == null) return Missing("No photo account was found.");
                var m = s.Media.FirstOrDefault(x => Store.Same(x.AttractionCode, c.Q("attractionCode")) && Store.Same(x.Prefix, c.Q("mediaPrefix")) && Store.Same(x.Number, c.Q("mediaNumber")));
                return m == null ? Missing("No photo matches this code.") : Ok(new { media = MediaJson(c, m) });
            });
            On("GET", "/pomvom/tickets/entitlements", c =>
            {
                var a = MyAccount(c, c.Q("accountId"));
                if (a == null) return Missing("No photo account was found.");
                long.TryParse(c.Q("from"), out var from);
                long.TryParse(c.Q("to"), out var to);
                var result = s.Entitlements.Where(e => e.AccountId == a.AccountId && e.Created >= from && e.Created <= to)
                    .Select(e => new { id = e.Id, accountId = e.AccountId, created = e.Created, mediaIds = e.MediaIds });
                return Ok(new { result, hasMore = false });
            });
            On("PUT", "/pomvom/media/unlock", c =>
            {
                var accounts = c.Bs("accountIds").Select(id => MyAccount(c, id)).ToList();
                var found = c.Bs("mediaIds").Select(id => s.Media.FirstOrDefault(m => m.MediaId == id && accounts.Any(a => a != null && m.Accounts.Contains(a.AccountId)))).ToList();
                if (accounts.Count == 0 || accounts.Any(a => a == null) || found.Count == 0 || found.Any(m => m == null)) return Missing("No photo of these accounts has this id.");
                // Billing stays in force: only photos that a paid purchase granted can be unlocked here.
                if (found.Any(m => !s.Entitlements.Any(e => e.MediaIds.Contains(m.MediaId)))) return Ok(new { message = "Payment required.", statusCode = 402 }, 402);
                found.ForEach(m => m.IsLocked = false);
                return Ok(new { message = "Media unlocked", statusCode = 200 });
            });

            // Files served without a token: photos, guest and placeholder images; the payment page
            app.MapGet(Root + "/photos/{file}", (string file) =>
            {
                var medium = file.EndsWith("-medium.png");
                var id = file.Replace("-medium.png", "").Replace(".png", "");
                lock (s)
                {
                    var m = s.Media.FirstOrDefault(x => x.MediaId == id);
                    if (m == null) return Results.NotFound();
                    return m.IsLocked && !medium ? Results.StatusCode(403) : Results.File(Png, "image/png");
                }
            });
            app.MapGet(Root + "/image/{key}", (string key) =>
            {
                lock (s)
                {
                    var image = s.TicketOf(key)?.Image;
                    return image == null ? Results.File(Png, "image/png") : Results.File(image, image.Length > 1 && image[0] == 0xFF && image[1] == 0xD8 ? "image/jpeg" : "image/png");
                }
            });
            // Takes no payment, unlike a real payment page: it redirects to failure until MarkPaid
            // marks the payment paid, then to success, and the purchase is applied only on the
            // first visit after that.
            app.MapGet(Root + "/pay/{id}", (string id) =>
            {
                lock (s)
                {
                    if (!s.Payments.TryGetValue(id, out var p)) return Results.NotFound();
                    if (!p.Paid) return Results.Redirect("bpbapp://payment/failure");
                    if (!p.Applied)
                    {
                        s.Apply(p);
                        p.Applied = true;
                    }
                    return Results.Redirect($"bpbapp://payment/success?type={p.Type}&next={p.Next}&spId={p.SpId}");
                }
            });

            // The WebSocket channel: each text frame is one message name for the bearer's user
            app.Map(Root + "/ws", async (HttpContext http) =>
            {
                User user;
                lock (s) user = s.UserFor(http.Request.Headers.Authorization.ToString());
                if (user == null) { http.Response.StatusCode = 401; return; }
                if (!http.WebSockets.IsWebSocketRequest) { http.Response.StatusCode = 400; return; }
                using var ws = await http.WebSockets.AcceptWebSocketAsync();
                var channel = Channel.CreateUnbounded<string>();
                var entry = (user.Id, channel.Writer);
                lock (s) s.Sockets.Add(entry);
                var receive = Task.Run(async () =>
                {
                    var buffer = new byte[1024];
                    try
                    {
                        while ((await ws.ReceiveAsync(buffer, http.RequestAborted)).MessageType != WebSocketMessageType.Close) { }
                    }
                    catch (Exception) { }
                    channel.Writer.TryComplete();
                });
                try
                {
                    await foreach (var message in channel.Reader.ReadAllAsync())
                    {
                        await ws.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                    if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
                    {
                        await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                    }
                }
                catch (Exception) { }
                lock (s) s.Sockets.Remove(entry);
            });
        }
    }
}
