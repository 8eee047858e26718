/*
 * Produces a five-character captcha of digits and uppercase letters, stores it in session under
 * "captchastring", and writes it to the response as a JPEG drawn on a gray 100x30 bitmap;
 * ExecuteResult drives this by calling GetCaptchaString.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Web.Mvc;
using System.Web;

namespace GaltaRel.Models
{
    public class CaptchaImageResult : ActionResult
    {
        public string GetCaptchaString(int length)
        {
            int randomNumberMin = 48, randomNumberMax = 57, randomCharMin = 65, randomCharMax = 90;
            int i = 0, randNum;
            string captchaString = "";
            int range = randomCharMax - randomNumberMin + 1;
            byte[] buffer = new byte[1];
            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
            {
                while (i < length)
                {
                    r.GetBytes(buffer);
                    // Bytes of 215 or more (256 minus 256 % 43) are discarded, so 0..214 map
                    // exactly five times onto each of the 43 codes from 48 to 90, avoiding modulo
                    // bias.
                    if (buffer[0] >= 256 - (256 % range))
                    {
                        continue;
                    }
                    randNum = randomNumberMin + buffer[0] % range;
                    // Codes 58 to 64 lie between digits and letters and are rejected without
                    // advancing i, keeping output uniform over 36 characters.
                    if ((randNum >= randomNumberMin && randNum <= randomNumberMax) || (randNum >= randomCharMin && randNum <= randomCharMax))
                    {
                        captchaString = captchaString + ((char)randNum).ToString();
                        i++;
                    }
                }
            }

            return captchaString;
        }
        public override void ExecuteResult(ControllerContext context)
        {
            using (Bitmap objBitmap = new Bitmap(100, 30))
            using (Graphics objGraphics = Graphics.FromImage(objBitmap))
            using (Font objFont = new Font("MV Boli", 16))
            using (SolidBrush objBrush = new SolidBrush(Color.WhiteSmoke))
            {
                objGraphics.Clear(Color.Gray);
                string captchaString = GetCaptchaString(5);
                // Needs session state; each new image overwrites the previously stored string.
                context.HttpContext.Session["captchastring"] = captchaString;
                objGraphics.DrawString(captchaString, objFont, objBrush, 2, 2);
                HttpResponseBase objResponse = context.HttpContext.Response;
                objResponse.ContentType = "image/jpeg";
                objBitmap.Save(objResponse.OutputStream, ImageFormat.Jpeg);
            }
        }
    }
}
