using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Helpers shared by the controllers: text, random values, the URL-safe e-mail token (eid),
    /// sending mail through Brevo's transactional e-mail API, the reCAPTCHA check and the XML the
    /// log procedure reads.
    /// appSettings read: BrevoApiUrl, BrevoApiKey, adminemailid (sender), ReCaptcha.VerifyUrl,
    /// ReCaptcha.SecretKey.
    /// </summary>
    public static class Common
    {
        /// <summary>Display name of the sender of every mail.</summary>
        private const string SenderName = "Taltalix Robotics";

        /// <summary>Answer prefix of SendMailBravo when a mail could not be sent.</summary>
        public const string MailErrorPrefix = "Error:";

        // One client for the whole application (a client per call exhausts sockets).
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        #region "Text"

        /// <summary>
        /// The text with its first character in upper case ("john smith" -> "John smith");
        /// "" for null or empty text.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        #endregion

        #region "Random values"

        private const string RandomStringChars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";

        /// <summary>
        /// A random string of letters and digits (without the look-alikes 0/O, 1/l/I) of the given
        /// length, from a cryptographic generator (it is used as a new password).
        /// </summary>
        public static string GetRandomString(int length)
        {
            return RandomFrom(RandomStringChars, length);
        }

        /// <summary>
        /// A random string of digits of the given length (leading zeros kept), from a cryptographic
        /// generator (it is used as a one-time code).
        /// </summary>
        public static string GetRandomNumbers(int length)
        {
            return RandomFrom("0123456789", length);
        }

        private static string RandomFrom(string chars, int length)
        {
            if (length <= 0)
            {
                return string.Empty;
            }
            var result = new StringBuilder(length);
            byte[] buffer = new byte[1];
            // Bytes at or above the largest multiple of chars.Length are dropped so every
            // character is equally likely.
            int limit = 256 - (256 % chars.Length);
            using (var rng = RandomNumberGenerator.Create())
            {
                while (result.Length < length)
                {
                    rng.GetBytes(buffer);
                    if (buffer[0] < limit)
                    {
                        result.Append(chars[buffer[0] % chars.Length]);
                    }
                }
            }
            return result.ToString();
        }

        public static Guid generateGUID()
        {
            return Guid.NewGuid();
        }

        #endregion

        #region "Encryption of values carried in URLs"

        // AES with a key and IV derived from these phrases; changing them makes earlier links unreadable.
        private static readonly byte[] EncryptionKey = Derive("GaltaRel.eid.Key", 32);
        private static readonly byte[] EncryptionIV = Derive("GaltaRel.eid.IV", 16);

        private static byte[] Derive(string phrase, int length)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] result = new byte[length];
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(phrase)), result, length);
                return result;
            }
        }

        /// <summary>
        /// Encrypts the text into a URL-safe token (base64url: letters, digits, '-' and '_') that
        /// travels in URLs as eid; UnEncryptString gives the text back. "" for null or empty text.
        /// </summary>
        public static string EncryptString(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(EncryptionKey, EncryptionIV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        /// <summary>
        /// The text EncryptString encrypted; "" for null or empty input.
        /// </summary>
        public static string UnEncryptString(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            string base64 = cipherText.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(EncryptionKey, EncryptionIV))
            {
                byte[] cipher = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        #endregion

        #region "Mail"

        /// <summary>
        /// Sends an HTML mail from the adminemailid address to ToEmail through Brevo
        /// (POST {BrevoApiUrl}smtp/email with header api-key = BrevoApiKey). Answers Brevo's
        /// messageId when the mail was accepted, else a text starting with "Error:" saying why;
        /// it does not throw, so a mail that fails never undoes the caller's work.
        /// </summary>
        public static string SendMailBravo(string ToEmail, string Subject, string Body)
        {
            return SendBrevo(ToEmail, Subject, Body, null);
        }

        /// <summary>
        /// SendMailBravo with one attachment: the file's bytes, sent under FileName.
        /// </summary>
        public static string SendMailBravoWithAttachment(string ToEmail, string Subject, string Body, byte[] FileBytes, string FileName)
        {
            if (FileBytes == null || FileBytes.Length == 0)
            {
                return MailErrorPrefix + " the attachment is empty.";
            }
            var attachments = new List<KeyValuePair<string, byte[]>>
            {
                new KeyValuePair<string, byte[]>(string.IsNullOrEmpty(FileName) ? "attachment" : FileName, FileBytes)
            };
            return SendBrevo(ToEmail, Subject, Body, attachments);
        }

        /// <summary>
        /// Sends through SendMailBravo (the one way of sending).
        /// </summary>
        public static string SendMail(string ToEmail, string Subject, string Body)
        {
            return SendMailBravo(ToEmail, Subject, Body);
        }

        private static string SendBrevo(string toEmail, string subject, string body, List<KeyValuePair<string, byte[]>> attachments)
        {
            if (string.IsNullOrWhiteSpace(toEmail))
            {
                return MailErrorPrefix + " no recipient.";
            }
            string apiUrl = ConfigurationManager.AppSettings["BrevoApiUrl"];
            string apiKey = ConfigurationManager.AppSettings["BrevoApiKey"];
            string senderEmail = ConfigurationManager.AppSettings["adminemailid"];
            if (string.IsNullOrWhiteSpace(apiUrl) || string.IsNullOrWhiteSpace(apiKey) || string.IsNullOrWhiteSpace(senderEmail))
            {
                return MailErrorPrefix + " appSettings BrevoApiUrl, BrevoApiKey and adminemailid are needed to send mail.";
            }

            var payload = new JObject
            {
                ["sender"] = new JObject { ["name"] = SenderName, ["email"] = senderEmail.Trim() },
                ["to"] = new JArray(new JObject { ["email"] = toEmail.Trim(), ["name"] = toEmail.Trim() }),
                ["subject"] = string.IsNullOrEmpty(subject) ? SenderName : subject,
                ["htmlContent"] = string.IsNullOrEmpty(body) ? " " : body
            };
            if (attachments != null && attachments.Count > 0)
            {
                var array = new JArray();
                foreach (var attachment in attachments)
                {
                    array.Add(new JObject { ["name"] = attachment.Key, ["content"] = Convert.ToBase64String(attachment.Value) });
                }
                payload["attachment"] = array;
            }

            string url = apiUrl.TrimEnd('/') + "/smtp/email";
            try
            {
                // Run on the thread pool: waiting on an async call from an ASP.NET request thread
                // would otherwise deadlock on the request's synchronization context.
                return Task.Run(() => PostBrevoAsync(url, apiKey, payload.ToString(Newtonsoft.Json.Formatting.None))).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                return MailErrorPrefix + " " + ex.Message;
            }
        }

        private static async Task<string> PostBrevoAsync(string url, string apiKey, string json)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Post, url))
            {
                request.Headers.Add("api-key", apiKey);
                request.Headers.Accept.ParseAdd("application/json");
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = await _httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        return MailErrorPrefix + " " + (int)response.StatusCode + " " + text;
                    }
                    try
                    {
                        string messageId = (string)JObject.Parse(text)["messageId"];
                        return string.IsNullOrEmpty(messageId) ? "Sent" : messageId;
                    }
                    catch (JsonException)
                    {
                        return "Sent";
                    }
                }
            }
        }

        #endregion

        #region "reCAPTCHA"

        /// <summary>
        /// Asks the reCAPTCHA verify service (appSetting ReCaptcha.VerifyUrl) about the token the
        /// form posted, with the secret in appSetting ReCaptcha.SecretKey. True only when the
        /// service answers success; false for an empty token, a missing setting, an unreachable
        /// service or any other answer. domain (the request's host) is not sent: the service
        /// takes only secret, response and the client's IP.
        /// </summary>
        public static async Task<bool> ValidateCaptchaAsync(string captchaResponse, string domain)
        {
            if (string.IsNullOrWhiteSpace(captchaResponse))
            {
                return false;
            }
            string verifyUrl = ConfigurationManager.AppSettings["ReCaptcha.VerifyUrl"];
            string secretKey = ConfigurationManager.AppSettings["ReCaptcha.SecretKey"];
            if (string.IsNullOrWhiteSpace(verifyUrl) || string.IsNullOrWhiteSpace(secretKey))
            {
                return false;
            }
            try
            {
                var form = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("secret", secretKey),
                    new KeyValuePair<string, string>("response", captchaResponse)
                });
                using (HttpResponseMessage response = await _httpClient.PostAsync(verifyUrl, form).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    JToken success = JObject.Parse(text)["success"];
                    return success != null && success.Type == JTokenType.Boolean && (bool)success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region "XML"

        /// <summary>
        /// The object's public properties as XML, without declaration or namespaces, as the log
        /// procedure reads it. A List&lt;LogReport&gt; gives
        /// &lt;ArrayOfLogReport&gt;&lt;LogReport&gt;&lt;LogTitle&gt;..&lt;/LogTitle&gt;&lt;LogDescription&gt;..&lt;/LogDescription&gt;&lt;/LogReport&gt;...&lt;/ArrayOfLogReport&gt;
        /// (null properties are left out). "" for null.
        /// </summary>
        public static string CreateXMLForObject(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            var serializer = new XmlSerializer(obj.GetType());
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = false, Encoding = new UTF8Encoding(false) };
            using (var stringWriter = new StringWriter())
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
            {
                serializer.Serialize(xmlWriter, obj, namespaces);
                xmlWriter.Flush();
                return stringWriter.ToString();
            }
        }

        #endregion
    }
}
