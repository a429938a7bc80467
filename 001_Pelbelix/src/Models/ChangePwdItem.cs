namespace Pelbelix.Models
{
    /// <summary>
    /// Body of users/updatePassword. The property names are the keys the change-password form
    /// sends.
    /// </summary>
    public class ChangePwdItem
    {
        public string old_pass_input { get; set; }

        public string new_pass_input { get; set; }

        public string new_pass_input1 { get; set; }
    }
}
