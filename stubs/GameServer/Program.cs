/*
 * Stand-in for the game's server: the SmartFox 2X server with the game's zone extension (zone "SolvoZo"), so the
 * client runs and is tested on this machine. It is no copy of any real server; it answers the client's commands
 * from its own state (accounts in a users file, the rest in memory).
 *
 *   GameServer [port] [usersFile] [httpPort] [bidTime] [admins] [seed]
 *
 * The arguments are positional values (a later one needs those before it): port 9933, usersFile users.json beside the
 * program, httpPort 80, bidTime 10 (seconds a turn), admins none (name,name: users who may invite to the admin room,
 * beside those with "Admin": true in the file), seed none (a number: the decks are shuffled alike on every run) when
 * not given.
 *
 * Clients connect to 127.0.0.1:port and speak the line format of Sfs2X.Util.Wire (stubs/Sfs2X). Profile pictures are
 * kept in a "profilepicture" folder beside the users file and served at http://127.0.0.1:httpPort/profilepicture/<photo>.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 9933;
            var usersFile = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "users.json"));
            var httpPort = args.Length > 2 ? int.Parse(args[2]) : 80;
            var server = new Server(new Accounts(usersFile), Path.Combine(Path.GetDirectoryName(usersFile), "profilepicture"));
            if (args.Length > 3)
                server.BidTime = int.Parse(args[3]);
            if (args.Length > 4)
                server.AdminNames.UnionWith(args[4].Split(','));
            if (args.Length > 5)
                Server.Rng = new Random(int.Parse(args[5]));
            ServePictures(server.PictureDir, httpPort);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", users in " + usersFile);
            while (true)
            {
                var tcp = listener.AcceptTcpClient();
                new Thread(() => server.Run(tcp)) { IsBackground = true }.Start();
            }
        }

        static void ServePictures(string dir, int port)
        {
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/profilepicture/");
            try
            {
                http.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("No picture server on port " + port + ": " + e.Message);
                return;
            }
            new Thread(() =>
            {
                while (true)
                {
                    var ctx = http.GetContext();
                    var file = Path.Combine(dir, Path.GetFileName(ctx.Request.Url.AbsolutePath));
                    if (File.Exists(file))
                    {
                        var bytes = File.ReadAllBytes(file);
                        ctx.Response.ContentType = "image/jpeg";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
