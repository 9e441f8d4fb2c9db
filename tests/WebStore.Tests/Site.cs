using System.Net;
using MySqlConnector;

namespace WebStore.Tests
{
    /// <summary>
    /// The site that script/start started, called as a browser would, and its MariaDB.
    /// </summary>
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080";

        public readonly CookieContainer Cookies = new CookieContainer();
        public readonly HttpClient Http;

        public Site()
        {
            Http = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false })
            {
                BaseAddress = new Uri(Root),
                Timeout = TimeSpan.FromMinutes(3)
            };
            Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Linux; Android 12) Mobile Safari/537.36");
        }

        public async Task<(HttpStatusCode Status, string Body)> Get(string url)
        {
            var response = await Http.GetAsync(url);
            return (response.StatusCode, WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync()));
        }

        public async Task<(HttpStatusCode Status, string Body)> Post(string url, params (string, string)[] fields)
        {
            var form = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
            var response = await Http.PostAsync(url, form);
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        private static string Socket =>
            Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../.run/mysql.sock"));

        /// <summary>Runs SQL on one of the site's databases (rows a test needs, or a check of its effect).</summary>
        public static MySqlConnection Db(string database)
        {
            var connection = new MySqlConnection($"Server={Socket};Protocol=Unix;User ID=root;Database={database};AllowUserVariables=true;CharacterSet=utf8mb4");
            connection.Open();
            return connection;
        }

        private static readonly object LoadLock = new object();

        /// <summary>Loads tests/data/NAME.sql into the database it names (one load at a time: loads of
        /// test classes running in parallel touch the same tables).</summary>
        public static void Load(string database, string name)
        {
            lock (LoadLock)
            {
                using var connection = Db(database);
                using var command = new MySqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name + ".sql")), connection);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The value in one column of the first row.</summary>
        public static string Query(string database, string sql, int column)
        {
            using var connection = Db(database);
            using var reader = new MySqlCommand(sql, connection).ExecuteReader();
            reader.Read();
            return reader.GetString(column);
        }

        public static object Scalar(string database, string sql, params (string, object)[] args)
        {
            using var connection = Db(database);
            using var command = new MySqlCommand(sql, connection);
            foreach (var (name, value) in args)
            {
                command.Parameters.AddWithValue(name, value);
            }
            return command.ExecuteScalar();
        }

        /// <summary>Logs in through the real login form (POST /Account/Sign); the site's cookies stay in this client.</summary>
        public async Task Login(string userName, string password)
        {
            var (status, body) = await Post("/Account/Sign", ("UserName", userName), ("PassWord", password));
            if (status != HttpStatusCode.OK || !body.Contains("\"Code\":0"))
            {
                throw new InvalidOperationException("login of " + userName + " failed: " + body);
            }
        }
    }
}
