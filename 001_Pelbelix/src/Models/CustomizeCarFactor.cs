namespace Pelbelix.Models
{
    /// <summary>
    /// 定制车和寻车的条件。Posted as is to carCustom/customMyCar and carCustom/findMyCar, so the
    /// property names are the JSON keys. Each Id holds the chosen item's id beside its name.
    /// </summary>
    public class CustomizeCarFactor
    {
        public string CustomizeCarBySourceType { get; set; }

        public string CustomizeCarBySourceTypeId { get; set; }

        public string CustomizeCarByBrand { get; set; }

        public string CustomizeCarByBrandId { get; set; }

        public string CustomizeCarByModel { get; set; }

        public string CustomizeCarByModelId { get; set; }

        public string CustomizeCarByOutterColor { get; set; }

        public string CustomizeCarByOutterColorId { get; set; }

        public string CustomizeCarByInnerColor { get; set; }

        public string CustomizeCarByInnerColorId { get; set; }

        public string CustomizeCarByExceptPriceLow { get; set; }

        public string CustomizeCarByExceptPriceHigh { get; set; }

        public string CustomizeCarByOtherRequire { get; set; }

        public string CustomizeCarDefaultPersonal { get; set; }

        public string CustomizeCarUserName { get; set; }

        public string CustomizeCarPhoneNumber { get; set; }

        public string SeeKCarByBookTime { get; set; }

        public string BookTimeId { get; set; }

        public string OtherRequest { get; set; }

        public string BuyerId { get; set; }
    }
}
