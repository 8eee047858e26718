namespace GaltaRel.Models
{
    /// <summary>
    /// Bound from the ChangePassword form fields UserId, OldPassword and NewPassword.
    /// </summary>
    public class ChangePasswordModel
    {
        public long UserId { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
