using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace FOAS.Tests
{
    /// <summary>
    /// A browser for WebForms round trips: GET a page, then POST its form back with the fields
    /// the page holds (view state, event validation, inputs, selected options), some of them set,
    /// and the button's name or an __EVENTTARGET.
    /// </summary>
    public sealed class WebForm
    {
        private readonly HttpClient client;
        public readonly CookieContainer Cookies = new CookieContainer();
        public string Html { get; private set; }
        public Uri Url { get; private set; }
        public string ContentType { get; private set; }

        public WebForm(string baseUrl)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = true }) { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(3) };
        }

        /// <summary>GETs a path of the site, from its root.</summary>
        public string Get(string path)
        {
            client.DefaultRequestHeaders.Referrer = Url;
            return Read(client.GetAsync(Resolve(path)).Result);
        }

        /// <summary>Posts the current page's form with the given fields set (a null value leaves one
        /// out); button is the submit control's name, or null with an __EVENTTARGET among the fields.</summary>
        public string Post(IDictionary<string, string> set = null, string button = null)
        {
            Dictionary<string, string> fields = Fields(Html);
            if (button != null) fields[button] = "x";
            Set(fields, set);
            client.DefaultRequestHeaders.Referrer = Url;
            return Read(client.PostAsync(Action(), new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>Posts the current page's form as multipart with a file in the given input, typed by its
        /// name, and the other file inputs empty, as a browser does.</summary>
        public string Upload(string fileField, string fileName, byte[] content, IDictionary<string, string> set = null, string button = null)
        {
            Dictionary<string, string> fields = Fields(Html);
            if (button != null) fields[button] = "x";
            Set(fields, set);
            MultipartFormDataContent body = new MultipartFormDataContent();
            foreach (var pair in fields) body.Add(new StringContent(pair.Value), pair.Key);
            ByteArrayContent file = new ByteArrayContent(content);
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(System.Web.MimeMapping.GetMimeMapping(fileName));
            body.Add(file, fileField, fileName);
            // A browser sends the form's other file inputs too, empty.
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"file\"[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name");
                if (name == null || name == fileField) continue;
                ByteArrayContent empty = new ByteArrayContent(new byte[0]);
                empty.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + name + "\"", FileName = "\"\"" };
                empty.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                body.Add(empty);
            }
            client.DefaultRequestHeaders.Referrer = Url;
            return Read(client.PostAsync(Action(), body).Result);
        }

        /// <summary>Raises a postback event, as a LinkButton or a grid command does.</summary>
        public string PostBack(string target, string argument = "", IDictionary<string, string> set = null)
        {
            Dictionary<string, string> fields = new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } };
            if (set != null) foreach (var pair in set) fields[pair.Key] = pair.Value;
            return Post(fields);
        }

        /// <summary>Sets the given fields; a null value leaves the field out, as an unticked box.</summary>
        private static void Set(Dictionary<string, string> fields, IDictionary<string, string> set)
        {
            if (set != null) foreach (var pair in set) if (pair.Value == null) fields.Remove(pair.Key); else fields[pair.Key] = pair.Value;
        }

        // As a browser, each request names the page it came from.
        private string Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri;
            ContentType = response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.MediaType;
            Html = response.Content.ReadAsStringAsync().Result;
            return Html;
        }

        private Uri Resolve(string path)
        {
            return new Uri(client.BaseAddress, path.TrimStart('/'));
        }

        private Uri Action()
        {
            Match m = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? new Uri(Url, WebUtility.HtmlDecode(m.Groups[1].Value)) : Url;
        }

        private static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }

        /// <summary>The values a browser would send for the page's form, buttons left out.</summary>
        public static Dictionary<string, string> Fields(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file" || type == "reset") continue;
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "\\schecked", RegexOptions.IgnoreCase)) continue;
                fields[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(html, "<select([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name == null) continue;
                MatchCollection options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>", RegexOptions.IgnoreCase);
                Match chosen = options.Cast<Match>().FirstOrDefault(o => Regex.IsMatch(o.Value, "\\sselected", RegexOptions.IgnoreCase)) ?? options.Cast<Match>().FirstOrDefault();
                if (chosen != null) fields[name] = Attr(chosen.Value, "value") ?? "";
            }
            foreach (Match m in Regex.Matches(html, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name != null) fields[name] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
            }
            return fields;
        }

        /// <summary>Fields to set on a post, from their names and values in turn: name, value, name, value...</summary>
        public static Dictionary<string, string> FieldValues(params string[] namesAndValues)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            for (int i = 0; i < namesAndValues.Length; i += 2) fields[namesAndValues[i]] = namesAndValues[i + 1];
            return fields;
        }

        /// <summary>A date and time as the date picker writes it in the admin's format, dd/MM/yyyy hh:mm tt.</summary>
        public static string DatePickerText(DateTime moment)
        {
            return moment.ToString("dd/MM/yyyy hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>The option values of a drop-down, by its name, with their texts.</summary>
        public Dictionary<string, string> Options(string name)
        {
            Match m = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Dictionary<string, string> options = new Dictionary<string, string>();
            foreach (Match o in Regex.Matches(m.Groups[1].Value, "<option([^>]*)>(.*?)</option>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                options[Attr(o.Groups[1].Value, "value") ?? ""] = WebUtility.HtmlDecode(o.Groups[2].Value.Trim());
            return options;
        }
    }
}
