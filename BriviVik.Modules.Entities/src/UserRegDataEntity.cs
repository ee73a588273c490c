/*
 * Holds user registration form fields as change-notifying properties for data binding.
 */
namespace BriviVik.Modules.Entities
{
    public class UserRegDataEntity : ObservableEntity
    {
        #region Properties

        /// <summary>
        /// Every setter raises its notice even when the value is unchanged. Nothing here checks or
        /// validates the values.
        /// </summary>
        public string EmailAddr { get { return emailAddr; } set { emailAddr = value; RaisePropertyChanged("EmailAddr"); } }
        public bool Enable { get { return enable; } set { enable = value; RaisePropertyChanged("Enable"); } }
        public string Name { get { return name; } set { name = value; RaisePropertyChanged("Name"); } }
        public string Password { get { return password; } set { password = value; RaisePropertyChanged("Password"); } }
        public string PhoneNum { get { return phoneNum; } set { phoneNum = value; RaisePropertyChanged("PhoneNum"); } }
        public string QqNum { get { return qqNum; } set { qqNum = value; RaisePropertyChanged("QqNum"); } }
        public string RegisterTime { get { return registerTime; } set { registerTime = value; RaisePropertyChanged("RegisterTime"); } }
        public string UserID { get { return userID; } set { userID = value; RaisePropertyChanged("UserID"); } }
        public string UserIdentity { get { return userIdentity; } set { userIdentity = value; RaisePropertyChanged("UserIdentity"); } }
        public string ConfirmUserPassword { get { return confirmUserPassword; } set { confirmUserPassword = value; RaisePropertyChanged("ConfirmUserPassword"); } }

        #endregion

        #region Member Variables

        /// <summary>
        /// Backing fields start as null or false. ConfirmUserPassword is kept apart from Password,
        /// and nothing in this class compares the two.
        /// </summary>
        private string emailAddr;
        private bool enable;
        private string name;
        private string password;
        private string phoneNum;
        private string qqNum;
        private string registerTime;
        private string userID;
        private string userIdentity;
        private string confirmUserPassword;

        #endregion
    }
}
