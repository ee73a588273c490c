namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 银期信息类型(BankInfoDataArgs.InfoType 的取值)
     /// </summary>
     public static class EnfBankInfoType
     {
          /// <summary>
          /// 银行余额
          /// </summary>
          public const int BankBlance = 1;

          /// <summary>
          /// 转账流水
          /// </summary>
          public const int TransferSerial = 2;

          /// <summary>
          /// 银行账户
          /// </summary>
          public const int BankInfo = 3;
     }
}
