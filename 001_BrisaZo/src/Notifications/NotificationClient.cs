using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrisaZo.Auth;
using BrisaZo.Communications;
using Xamarin.Forms;

namespace BrisaZo.Notifications
{
    /// <summary>
    /// Listens on the server's WebSocket channel (BaseUrl + "/ws") for the signed-in user. Each
    /// text message is a message name ("queues_updated", "group_created", "ticket_created") and
    /// is re-sent on the main thread as MessagingCenter.Send&lt;NotificationClient&gt;(this, name).
    /// </summary>
    public class NotificationClient
    {
        public static NotificationClient Shared { get; } = new NotificationClient();

        ClientWebSocket socket;
        CancellationTokenSource cancellation;

        /// <summary>
        /// The server knows the user by the bearer token; a connection already open is closed
        /// first.
        /// </summary>
        public async Task ConnectAsync(long userId)
        {
            await DisconnectAsync();

            var address = new UriBuilder(ServiceClient.BaseUrl);
            address.Scheme = address.Scheme == "https" ? "wss" : "ws";
            address.Path = address.Path.TrimEnd('/') + "/ws";

            var webSocket = new ClientWebSocket();
            webSocket.Options.SetRequestHeader("Authorization", "Bearer " + AuthService.Shared.AuthToken);
            socket = webSocket;
            cancellation = new CancellationTokenSource();

            await webSocket.ConnectAsync(address.Uri, cancellation.Token);
            _ = ReceiveAsync(webSocket, cancellation.Token);
        }

        public async Task DisconnectAsync()
        {
            var webSocket = socket;
            if (webSocket == null)
                return;

            socket = null;
            try
            {
                if (webSocket.State == WebSocketState.Open)
                    await webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            finally
            {
                cancellation.Cancel();
                webSocket.Dispose();
            }
        }

        async Task ReceiveAsync(ClientWebSocket webSocket, CancellationToken token)
        {
            var buffer = new byte[1024];
            try
            {
                while (webSocket.State == WebSocketState.Open)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
                        message.Write(buffer, 0, result.Count);
                    }
                    while (!result.EndOfMessage);

                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // Completes the server's closing handshake, which otherwise waits for this reply.
                        await webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        return;
                    }

                    var name = Encoding.UTF8.GetString(message.ToArray());
                    Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<NotificationClient>(this, name));
                }
            }
            catch (Exception) when (token.IsCancellationRequested || webSocket.State != WebSocketState.Open)
            {
                // Disconnected, or the server went away: the loop ends.
            }
        }
    }
}
