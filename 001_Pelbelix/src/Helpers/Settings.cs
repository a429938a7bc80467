/*
 * Persists the signed-in user's session and profile as key/value pairs in the Plugin.Settings
 * store, with one static property per key. Each getter reads through CrossSettings.Current and
 * returns the matching default when the key is absent; each setter writes at once. SaveUser copies
 * a User model into the store, and ResetSettings writes every key back to its default, so together
 * they bracket a session. All values are strings except the role, which is an int.
 */
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace Pelbelix.Helpers
{
  /// <summary>
  /// The class holds no values itself; all state lives in the settings store, so every page reading
  /// these properties sees the same values.
  /// </summary>
  public static class Settings
  {
    /// <summary>
    /// Each key string names a stored entry. Renaming a key makes values saved under the old name
    /// unreachable, and its getter then returns the default instead.
    /// </summary>
    private const string UserIdKey = "user_id";
    private static readonly string UserIdDefault = string.Empty;

    private const string PhoneNumberKey = "phone_number";
    private static readonly string PhoneNumberDefault = string.Empty;

    private const string AccountKey = "account";
    private static readonly string AccountDefault = string.Empty;

    private const string PasswordKey = "password";
    private static readonly string PasswordDefault = string.Empty;

    private const string IsCustomerServiceKey = "customerService";
    private static readonly string IsCustomerServiceDefault = string.Empty;

    private const string CompanyNameKey = "company_name";
    private static readonly string CompanyNameDefault = string.Empty;

    private const string UnifiedCodeKey = "unified_code";
    private static readonly string UnifiedCodeDefault = string.Empty;

    private const string LegalPersonNameKey = "legalperson_name";
    private static readonly string LegalPersonNameDefault = string.Empty;

    private const string CompanyLocationKey = "company_location";
    private static readonly string CompanyLocationDefault = string.Empty;

    private const string CompanyAddressKey = "company_address";
    private static readonly string CompanyAddressDefault = string.Empty;

    private const string EmailKey = "email";
    private static readonly string EmailDefault = string.Empty;

    private const string QQNumberKey = "qq_number";
    private static readonly string QQNumberDefault = string.Empty;

    private const string CompanyIntroductionKey = "company_introduction";
    private static readonly string CompanyIntroductionDefault = string.Empty;

    private const string AvatarKey = "avatar";
    private static readonly string AvatarDefault = string.Empty;

    private const string UserNameKey = "user_name";
    private static readonly string UserNameDefault = string.Empty;

    private const string SexKey = "sex";
    private static readonly string SexDefault = string.Empty;

    private const string NickNameKey = "nick_name";
    private static readonly string NickNameDefault = string.Empty;

    private const string AgeKey = "age";
    private static readonly string AgeDefault = string.Empty;

    /// <summary>
    /// The address property is stored under the key "city", which matches SaveUser filling it from
    /// User.City.
    /// </summary>
    private const string AddressKey = "city";
    private static readonly string AddressDefault = string.Empty;

    private const string LoveCarTypeKey = "lovecar_type";
    private static readonly string LoveCarTypeDefault = string.Empty;

    private const string UserRoleKey = "user_role";
    /// <summary>
    /// The role is the only int entry, so it uses the int overloads of GetValueOrDefault and
    /// AddOrUpdateValue. When the key is absent it reads as 0.
    /// </summary>
    private static readonly int UserRoleDefault = 0;

    private const string UserLocationLonKey = "user_location_lon";
    /// <summary>
    /// Both location defaults are the string "0" rather than empty, and ResetSettings writes the
    /// same "0" back. Code that parses them as numbers therefore gets 0 instead of failing on an
    /// empty string.
    /// </summary>
    private static readonly string UserLoactionLonDefault = "0";

    private const string UserLocationLanKey = "user_location_lan";
    private static readonly string UserLoactionLanDefault = "0";

    private const string TokenKey = "token";
    private static readonly string TokenDefault = string.Empty;

    /// <summary>
    /// This is resolved on every access rather than cached, so each getter and setter uses
    /// CrossSettings.Current as it is at the moment of the call.
    /// </summary>
    private static ISettings AppSettings
    {
      get
      {
        return CrossSettings.Current;
      }
    }

    #region Setting Properties

    /// <summary>
    /// Every property below follows one pattern: the getter returns the stored value, or the field
    /// default if the key has never been written, and the setter adds or overwrites the entry
    /// immediately.
    /// </summary>
    public static string UserIdSettings
    {
      get { return AppSettings.GetValueOrDefault(UserIdKey, UserIdDefault); }
      set { AppSettings.AddOrUpdateValue(UserIdKey, value); }
    }

    public static string PhoneNumberSettings
    {
      get { return AppSettings.GetValueOrDefault(PhoneNumberKey, PhoneNumberDefault); }
      set { AppSettings.AddOrUpdateValue(PhoneNumberKey, value); }
    }

    public static string AccountSettings
    {
      get { return AppSettings.GetValueOrDefault(AccountKey, AccountDefault); }
      set { AppSettings.AddOrUpdateValue(AccountKey, value); }
    }

    /// <summary>
    /// SaveUser does not write this property, and neither does it write the account or the two
    /// location entries. These keep whatever was last stored in them until ResetSettings runs.
    /// </summary>
    public static string PasswordSettings
    {
      get { return AppSettings.GetValueOrDefault(PasswordKey, PasswordDefault); }
      set { AppSettings.AddOrUpdateValue(PasswordKey, value); }
    }

    /// <summary>
    /// Holds a string flag. BaseViewModel.IsCustomerService treats exactly "1" as true and any
    /// other value, including the empty default, as false.
    /// </summary>
    public static string IsCustomerServiceSettings
    {
      get { return AppSettings.GetValueOrDefault(IsCustomerServiceKey, IsCustomerServiceDefault); }
      set { AppSettings.AddOrUpdateValue(IsCustomerServiceKey, value); }
    }

    public static string CompanyNameSettings
    {
      get { return AppSettings.GetValueOrDefault(CompanyNameKey, CompanyNameDefault); }
      set { AppSettings.AddOrUpdateValue(CompanyNameKey, value); }
    }

    public static string UnifiedCodeSettings
    {
      get { return AppSettings.GetValueOrDefault(UnifiedCodeKey, UnifiedCodeDefault); }
      set { AppSettings.AddOrUpdateValue(UnifiedCodeKey, value); }
    }

    public static string LegalPersonNameSettings
    {
      get { return AppSettings.GetValueOrDefault(LegalPersonNameKey, LegalPersonNameDefault); }
      set { AppSettings.AddOrUpdateValue(LegalPersonNameKey, value); }
    }

    public static string CompanyLocationSettings
    {
      get { return AppSettings.GetValueOrDefault(CompanyLocationKey, CompanyLocationDefault); }
      set { AppSettings.AddOrUpdateValue(CompanyLocationKey, value); }
    }

    public static string CompanyAddressSettings
    {
      get { return AppSettings.GetValueOrDefault(CompanyAddressKey, CompanyAddressDefault); }
      set { AppSettings.AddOrUpdateValue(CompanyAddressKey, value); }
    }

    public static string EmailSettings
    {
      get { return AppSettings.GetValueOrDefault(EmailKey, EmailDefault); }
      set { AppSettings.AddOrUpdateValue(EmailKey, value); }
    }

    public static string QQNumberSettings
    {
      get { return AppSettings.GetValueOrDefault(QQNumberKey, QQNumberDefault); }
      set { AppSettings.AddOrUpdateValue(QQNumberKey, value); }
    }

    public static string CompanyIntroductionSettings
    {
      get { return AppSettings.GetValueOrDefault(CompanyIntroductionKey, CompanyIntroductionDefault); }
      set { AppSettings.AddOrUpdateValue(CompanyIntroductionKey, value); }
    }

    public static string AvatarSettings
    {
      get { return AppSettings.GetValueOrDefault(AvatarKey, AvatarDefault); }
      set { AppSettings.AddOrUpdateValue(AvatarKey, value); }
    }

    public static string UserNameSettings
    {
      get { return AppSettings.GetValueOrDefault(UserNameKey, UserNameDefault); }
      set { AppSettings.AddOrUpdateValue(UserNameKey, value); }
    }

    public static string SexSettings
    {
      get { return AppSettings.GetValueOrDefault(SexKey, SexDefault); }
      set { AppSettings.AddOrUpdateValue(SexKey, value); }
    }

    public static string NickNameSettings
    {
      get { return AppSettings.GetValueOrDefault(NickNameKey, NickNameDefault); }
      set { AppSettings.AddOrUpdateValue(NickNameKey, value); }
    }

    public static string AgeSettings
    {
      get { return AppSettings.GetValueOrDefault(AgeKey, AgeDefault); }
      set { AppSettings.AddOrUpdateValue(AgeKey, value); }
    }

    public static string AddressSettings
    {
      get { return AppSettings.GetValueOrDefault(AddressKey, AddressDefault); }
      set { AppSettings.AddOrUpdateValue(AddressKey, value); }
    }

    public static string LoveCarTypeSettings
    {
      get { return AppSettings.GetValueOrDefault(LoveCarTypeKey, LoveCarTypeDefault); }
      set { AppSettings.AddOrUpdateValue(LoveCarTypeKey, value); }
    }

    /// <summary>
    /// Holds the role as SaveUser computes it, offset by MessageConstant.NETWORK_ROLE_BUYER, not
    /// the raw value from the User model.
    /// </summary>
    public static int UserRoleSettings
    {
      get { return AppSettings.GetValueOrDefault(UserRoleKey, UserRoleDefault); }
      set { AppSettings.AddOrUpdateValue(UserRoleKey, value); }
    }

    public static string UserLocationLonSettings
    {
      get { return AppSettings.GetValueOrDefault(UserLocationLonKey, UserLoactionLonDefault); }
      set { AppSettings.AddOrUpdateValue(UserLocationLonKey, value); }
    }

    public static string UserLocationLanSettings
    {
      get { return AppSettings.GetValueOrDefault(UserLocationLanKey, UserLoactionLanDefault); }
      set { AppSettings.AddOrUpdateValue(UserLocationLanKey, value); }
    }

    public static string TokenSettings
    {
      get { return AppSettings.GetValueOrDefault(TokenKey, TokenDefault); }
      set { AppSettings.AddOrUpdateValue(TokenKey, value); }
    }

    /// <summary>
    /// Writes each of the twenty-four keys back to its default: empty strings for most, 0 for the
    /// role and "0" for both location entries. Afterwards every getter returns what it would on a
    /// fresh store. The entries are overwritten rather than removed.
    /// </summary>
    public static void ResetSettings()
    {
      UserIdSettings = string.Empty;
      PhoneNumberSettings = string.Empty;
      PasswordSettings = string.Empty;
      AccountSettings = string.Empty;
      IsCustomerServiceSettings = string.Empty;
      CompanyNameSettings = string.Empty;
      LegalPersonNameSettings = string.Empty;
      CompanyLocationSettings = string.Empty;
      CompanyIntroductionSettings = string.Empty;
      CompanyAddressSettings = string.Empty;
      UnifiedCodeSettings = string.Empty;
      QQNumberSettings = string.Empty;
      EmailSettings = string.Empty;
      AvatarSettings = string.Empty;
      UserNameSettings = string.Empty;
      NickNameSettings = string.Empty;
      AgeSettings = string.Empty;
      SexSettings = string.Empty;
      LoveCarTypeSettings = string.Empty;
      AddressSettings = string.Empty;
      UserRoleSettings = 0;
      TokenSettings = string.Empty;
      UserLocationLanSettings = "0";
      UserLocationLonSettings = "0";
    }

    /// <summary>
    /// Stores the user that users/Login or users/userRegist answers with: the session and the profile.
    /// </summary>
    public static void SaveUser(Pelbelix.Models.User user)
    {
      // Copies the model field by field, so user must not be null; the first read would throw. The
      // id and token are written before the profile fields.
      UserIdSettings = user.UserId;
      TokenSettings = user.Token;
      // Stores the role relative to MessageConstant.NETWORK_ROLE_BUYER. If user.UserRole equals
      // that constant, 0 is stored; one above it is stored as 1.
      UserRoleSettings = user.UserRole - MessageConstant.NETWORK_ROLE_BUYER;
      PhoneNumberSettings = user.PhoneNumber;
      IsCustomerServiceSettings = user.IsCustomerService;
      CompanyNameSettings = user.CompanyName;
      UnifiedCodeSettings = user.UnifiedCode;
      LegalPersonNameSettings = user.LegalPersonName;
      CompanyLocationSettings = user.CompanyLocation;
      CompanyAddressSettings = user.CompanyAddress;
      CompanyIntroductionSettings = user.CompanyIntroduction;
      QQNumberSettings = user.QQNumber;
      EmailSettings = user.Email;
      AvatarSettings = user.Avatar;
      UserNameSettings = user.UserName;
      SexSettings = user.Sex;
      NickNameSettings = user.NickName;
      AgeSettings = user.Age;
      // The model's City goes into AddressSettings, whose key is "city".
      AddressSettings = user.City;
      LoveCarTypeSettings = user.LoveCarType;
    }

    #endregion

  }
}
