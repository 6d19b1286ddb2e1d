// Stand-in for the online score service: createScore, getPlayer, getPlayers, deletePlayer and a refusing getBestScores on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace ScoreoidServer
{
    public class ScoreService
    {
        private class Player
        {
            public string name;
            public int best;
        }

        private HttpListener listener;
        private Thread thread;

        // Per game id, the players in the order they were created.
        private Dictionary<string, List<Player>> games = new Dictionary<string, List<Player>>();

        /// <summary>
        /// Players are kept only in memory, so they are lost when the process ends, unlike on the
        /// online service.
        /// </summary>
        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string answer;
                try
                {
                    answer = Answer(context.Request);
                    if (answer == null)
                    {
                        status = 404;
                        answer = "not found";
                    }
                }
                catch (Exception e)
                {
                    status = 400;
                    answer = e.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string path = request.Url.AbsolutePath;

            if (path == "/v1/getBestScores")
            {
                // A licence server's part: it never says "1".
                return "[{\"Score\":{\"score\":\"0\"}}]";
            }
            if (path != "/v1/createScore" && path != "/v1/getPlayer" && path != "/v1/getPlayers" && path != "/v1/deletePlayer")
            {
                return null;
            }

            // Base64 holds '+', which a careless form encoding turns into a space.
            string s = (form["s"] ?? string.Empty).Replace(' ', '+');
            NameValueCollection query = HttpUtility.ParseQueryString(Crypto.Decrypt(s));
            string gameId = form["game_id"] ?? string.Empty;
            if (!games.ContainsKey(gameId))
            {
                games[gameId] = new List<Player>();
            }
            List<Player> players = games[gameId];
            string username = query["username"];
            Player player = players.FirstOrDefault(p => p.name == username);
            List<Player> ranked = players.OrderByDescending(p => p.best).ToList();

            JsonNode json;
            if (path == "/v1/createScore")
            {
                int score;
                if (username == null || !int.TryParse(query["score"], out score))
                {
                    json = Error("A username and a score are needed");
                }
                else
                {
                    if (player == null)
                    {
                        players.Add(new Player { name = username, best = score });
                    }
                    else if (score > player.best)
                    {
                        player.best = score;
                    }
                    json = new JsonObject { ["success"] = "The score has been saved" };
                }
            }
            else if (path == "/v1/getPlayer")
            {
                if (player == null)
                {
                    json = Error("Player not found");
                }
                else
                {
                    json = new JsonArray(PlayerEntry(player, ranked.IndexOf(player) + 1));
                }
            }
            else if (path == "/v1/getPlayers")
            {
                // limit is "bottom,top": inclusive ranks counted from 1.
                int bottom = 1;
                int top = ranked.Count;
                string limit = form["limit"];
                if (!string.IsNullOrEmpty(limit))
                {
                    string[] parts = limit.Split(',');
                    bottom = int.Parse(parts[0]);
                    top = int.Parse(parts[1]);
                }
                JsonArray array = new JsonArray();
                for (int rank = Math.Max(bottom, 1); rank <= top && rank <= ranked.Count; rank++)
                {
                    array.Add(PlayerEntry(ranked[rank - 1], 0));
                }
                json = array;
            }
            else
            {
                if (player == null)
                {
                    json = Error("Player not found");
                }
                else
                {
                    players.Remove(player);
                    json = new JsonObject { ["success"] = "The player has been deleted" };
                }
            }
            return Crypto.Encrypt(json.ToJsonString());
        }

        // rank 0 leaves the rank out, as in the getPlayers list.
        private static JsonObject PlayerEntry(Player player, int rank)
        {
            JsonObject fields = new JsonObject();
            fields["username"] = player.name;
            if (rank > 0)
            {
                fields["rank"] = rank.ToString();
            }
            fields["best_score"] = player.best.ToString();
            return new JsonObject { ["Player"] = fields };
        }

        private static JsonObject Error(string message)
        {
            return new JsonObject { ["error"] = message };
        }
    }
}
