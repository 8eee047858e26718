namespace GaltaRel.Models
{
    public class LogOnModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        /// <summary>Handed back to LogOn as "str" after a failed sign-in.</summary>
        public string Ltype { get; set; }
    }
}
