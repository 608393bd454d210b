using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

// The tests count a site's entries, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Formsy.Tests
{
    /// <summary>
    /// An example site started by ./formsy.sh (on its default port), driven over HTTP as a browser
    /// would: GET a page, then post it back with its own hidden fields.
    /// </summary>
    public class Site
    {
        public static readonly string Root = FindRoot();
        public readonly string Name;
        public readonly string Url;
        public readonly string Folder;
        private readonly HttpClient m_Client;

        public Site(string name, int port)
        {
            Name = name;
            Url = "http://127.0.0.1:" + port + "/";
            Folder = Path.Combine(Root, name, "src");
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            m_Client = new HttpClient(handler) { Timeout = TimeSpan.FromMinutes(3) };
            m_Client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Formsy.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public string Get(string page)
        {
            var response = m_Client.GetAsync(Url + page).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, page + ": " + (int)response.StatusCode + " " + body);
            return body;
        }

        public static Dictionary<string, string> HiddenFields(string html)
        {
            return Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        /// <summary>
        /// GETs the page, then posts it back with its hidden fields and the given fields and files.
        /// </summary>
        public HttpResponseMessage PostBack(string page, Dictionary<string, string> fields, Dictionary<string, byte[]> files = null)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in HiddenFields(Get(page)).Where(f => !fields.ContainsKey(f.Key)).Concat(fields))
                content.Add(new StringContent(field.Value), field.Key);
            foreach (var file in files ?? new Dictionary<string, byte[]>())
                content.Add(new ByteArrayContent(file.Value), file.Key, "upload.png");
            return m_Client.PostAsync(Url + page, content).Result;
        }

        public HttpResponseMessage Post(string page, Dictionary<string, string> fields)
        {
            return m_Client.PostAsync(Url + page, new FormUrlEncodedContent(fields)).Result;
        }

        /// <summary>
        /// The first column of each row the query gives, from the site's own database.
        /// </summary>
        public List<string> Query(string sql, params object[] values)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "App_Data", "Formsy.db")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                var rows = new List<string>();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(Convert.ToString(reader.GetValue(0)));
                return rows;
            }
        }

        /// <summary>
        /// The messages that the site's SMTP server kept.
        /// </summary>
        public List<string> Mails()
        {
            return Directory.GetFiles(Path.Combine(Root, ".run", Name, "mail", "new")).Select(File.ReadAllText).ToList();
        }

        public static Dictionary<string, string> Fields(params string[] pairs)
        {
            var fields = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                fields[pairs[i]] = pairs[i + 1];
            return fields;
        }

        /// <summary>
        /// A small red PNG, made here.
        /// </summary>
        public static byte[] Png()
        {
            using (var bitmap = new System.Drawing.Bitmap(20, 20))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
