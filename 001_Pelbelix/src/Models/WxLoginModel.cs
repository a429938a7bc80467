namespace Pelbelix.Models
{
    /// <summary>
    /// Body of users/Login: the phone number, password and role from the login form, under the
    /// same JSON keys as the matching User properties.
    /// </summary>
    public class WxLoginModel
    {
        public string userPhone { get; set; }

        public string password { get; set; }

        public int userRole { get; set; }
    }
}
