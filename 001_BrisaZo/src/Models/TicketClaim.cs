using System;
using System.IO;
using BrisaZo.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrisaZo.Models
{
    /// <summary>
    /// An eTicket of a booking, as claimed (or not) by a guest. BackgroundColor and TextColor are
    /// colour strings such as #RRGGBB.
    /// </summary>
    public class TicketClaim
    {
        ImageSource qrCodeSource;

        public string Reference { get; set; }
        public string PassNumber { get; set; }
        public string TicketDateString { get; set; }
        public DateTime TicketDate { get; set; }
        public string Barcode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
        public bool IsClaimed { get; set; }
        public bool IsLocked { get; set; }
        public bool IsSpeedyPassAttached { get; set; }
        public string SpeedyPassDescription { get; set; }
        public bool IsSeasonPass { get; set; }
        public string AdmId { get; set; }
        public byte[] Image { get; set; }
        public string BackgroundColor { get; set; }
        public string TextColor { get; set; }

        /// <summary>
        /// The barcode drawn as a QR code by the platform's IQrCodeRenderer, made on first read.
        /// </summary>
        [JsonIgnore]
        public ImageSource QrCodeSource
        {
            get
            {
                if (qrCodeSource == null)
                {
                    var memory = new MemoryStream();
                    using (var stream = DependencyService.Get<IQrCodeRenderer>().GetQrCodeBitmapStream(Barcode))
                    {
                        stream.CopyTo(memory);
                    }
                    var bytes = memory.ToArray();
                    qrCodeSource = ImageSource.FromStream(() => new MemoryStream(bytes));
                }
                return qrCodeSource;
            }
        }
    }
}
