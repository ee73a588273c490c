/*
 * Presents a native torsafen.TradeUser account as a bindable entity and moves its data in both
 * directions. SetTradeUser copies the native fields into change-notifying properties, and
 * ClonePropertyToTradeUser writes an edited subset back into the same native object. Choosing a
 * Seat looks up the matching channel in Channels and refills TradeChannelId and TradeAddr, so
 * Channels has to be filled before seats are chosen. SingleTradeUserConfig is the saved form of an
 * account, encrypting the password only when saving was chosen. TradeUserEntityExtensions builds
 * the native login request from an entity plus one channel and server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities.Utils;
using CyvaNix.Common;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 交易用户 实体
    /// </summary>
    [Serializable]
    public class TradeUserEntity : ObservableEntity, ICloneable
    {
        /// <summary>
        /// Starts from an empty native user, so TradeUser is not null for a default-constructed
        /// entity.
        /// </summary>
        public TradeUserEntity()
            : this(new torsafen.TradeUser() )
        {
        }

        /// <summary>
        /// The wrapped native object. ClonePropertyToTradeUser writes into it, and Clone hands this
        /// same instance to the copy.
        /// </summary>
        private torsafen.TradeUser tradeUser;

        public TradeUserEntity(torsafen.TradeUser tradeUser)
        {
            // Must come before SetTradeUser, because assigning Seat there runs a lookup in
            // Channels, which would throw on a null list.
            Channels = new List<torsafen.TradeChannel>();
            SetTradeUser(tradeUser);
        }

        /// <summary>
        /// internal rb trade user
        /// </summary>
        public torsafen.TradeUser TradeUser
        {
            get { return tradeUser; }
        }

        /// <summary>
        /// 设置账户
        /// </summary>
        /// <param name="tradeUser"></param>
        public void SetTradeUser(torsafen.TradeUser tradeUser)
        {
            // A null user is ignored and the entity keeps its previous values.
            if (tradeUser == null)
                return;

            this.tradeUser = tradeUser;

            this.AccountIndex = tradeUser.accountIndex;
            this.Broker = tradeUser.broker;
            this.Investor = tradeUser.investor;
            // LoginStatu holds the three-way summary from ConverToLoginStatu, while AccountStatus
            // keeps the raw native status.
            this.LoginStatu = ConverToLoginStatu(tradeUser.status);
            this.AccountStatus = tradeUser.status;
            this.LogInUser = tradeUser.logInUser;
            this.LoginUserNote = tradeUser.loginUserNote;
            // Seat is assigned before TradeChannelId on purpose. When the seat changes, its setter
            // searches Channels and clears TradeChannelId and TradeAddr if nothing matches. The
            // TradeChannelId assignment below then restores the native channel id, while TradeAddr
            // stays as the setter left it.
            this.Seat = tradeUser.seat;
            // Only the address is known here, so the server carries just its ip.
            this.TradeServer = new torsafen.Server() { ip = tradeUser.tradeServerAddr };
            this.TradeChannelId = tradeUser.tradeChannelId;
            // Stored as an int on the native side; ClonePropertyToTradeUser casts it back.
            this.TradeType = (torsafen.NativeChannelTradeType)tradeUser.tradeType;
            this.MarginAccountId = tradeUser.MarginAccountId;
            this.DueTime = tradeUser.DueTime;
            this.ComdId = tradeUser.ComdId;
            this.AccName = tradeUser.AccName;
            this.SurName = tradeUser.SurName;
            // Password and PIN are marked XmlIgnore, so XML serialization of this entity leaves
            // them out. A saved password goes through SingleTradeUserConfig instead.
            this.Password = tradeUser.psw;
            this.PIN = tradeUser.pin;
            Enable = tradeUser.enable;

            this.MarketType = DebugOuputs.ConvertToString(tradeUser.marketType);
        }

        /// <summary>
        /// 设置账户状态 
        /// </summary>
        /// <param name="bLogin">true:login succeed false:logout </param>
        public void OnLoginedOrLogouted(bool bLogin)
        {
            // Maps by numeric value: true becomes the ETradeUserLoginStatu member numbered 1 and
            // false the member numbered 0.
            this.LoginStatu = (ETradeUserLoginStatu)(bLogin ? 1 : 0);
        }

        /// <summary>
        /// 经纪商类型
        /// </summary>
        [XmlIgnore]
        public string MarketType
        {
            get { return this.marketType; }
            set
            {

                SetProperty(ref this.marketType, value, "MarketType");
            }
        }

        private string marketType;

        /// <summary>
        /// 经纪商
        /// </summary>
        public string Broker
        {
            get { return this.broker; }
            set
            {
                // Most setters in this class return early on an unchanged value, so bindings get
                // no redundant notice. TradeServer and IsAutoLogin raise a notice on every
                // assignment.
                if (value == this.broker) return;

                this.broker = value;

                this.RaisePropertyChanged("Broker");
            }
        }

        private string broker;

        /// <summary>
        /// 投资者
        /// </summary>
        public string Investor
        {
            get { return this.investor; }
            set
            {
                if (value == this.investor) return;

                this.investor = value;

                this.RaisePropertyChanged("Investor");
            }
        }

        private string investor;

        public string InviteCode
        {
            get { return this.inviteCode; }
            set
            {
                if (value == this.inviteCode) return;
                this.inviteCode = value;
                this.RaisePropertyChanged("InviteCode");
            }
        }

        private string inviteCode;

        public string MarginAccountId
        {
            get { return this.marginAccountId; }
            set
            {
                if (value == this.marginAccountId) return;
                this.marginAccountId = value;
                this.RaisePropertyChanged("MarginAccountId");
            }
        }

        private string marginAccountId;

        public bool IsAddIP
        {
            get { return this.isAddIP; }
            set
            {
                if (value == this.isAddIP) return;

                this.isAddIP = value;
                this.RaisePropertyChanged("IsAddIP");
            }
        }

        private bool isAddIP;

        /// <summary>
        /// Filled by the Seat setter from the matching channel's servers. The setter swaps the
        /// whole collection and compares by reference.
        /// </summary>
        private ObservableCollection<string> tradeAddr = new ObservableCollection<string>();
        /// <summary>
        /// 交易地址
        /// </summary>
        public ObservableCollection<string> TradeAddr
        {
            get
            {
                return this.tradeAddr;
            }
            set
            {
                if (value == this.tradeAddr) return;
                this.tradeAddr = value;
                this.RaisePropertyChanged("TradeAddr");
            }
        }

        /// <summary>
        /// 经纪商通道
        /// </summary>
        [XmlIgnore]
        public List<torsafen.TradeChannel> Channels { get; set; }

        private ObservableCollection<string> channelNames = new ObservableCollection<string>();

        public ObservableCollection<string> ChannelNames
        {
            get
            {
                return this.channelNames;
            }
            set
            {
                if (value == this.channelNames) return;
                this.channelNames = value;
                this.RaisePropertyChanged("ChannelNames");
            }
        }


        private ETradeUserLoginStatu loginStatu;

        /// <summary>
        /// 登陆状态
        /// </summary>
        public ETradeUserLoginStatu LoginStatu
        {
            get
            {
                return this.loginStatu;
            }
            set
            {
                if (value == this.loginStatu) return;
                this.loginStatu = value;

                this.RaisePropertyChanged("LoginStatu");
            }
        }

        private torsafen.NativeAccountStatus accountStatus;

        /// <summary>
        /// 账户状态
        /// </summary>
        public torsafen.NativeAccountStatus AccountStatus
        {
            get
            {
                return this.accountStatus;
            }
            set
            {
                if (value == this.accountStatus) return;
                this.accountStatus = value;
                // Notifies AccountStatusDesc, which the native enum converter recomputes from
                // AccountStatus on every read.
                this.RaisePropertyChanged("AccountStatusDesc");
            }
        }

        public string AccountStatusDesc
        {
            get { return torsafen.CNativeEnumConvert.ConvertToDescription(AccountStatus); }
        }


        private string logInUser;
        /// <summary>
        /// 登陆账户
        /// </summary>
        public string LogInUser
        {
            get
            {
                return this.logInUser;
            }
            set
            {
                if (value == this.logInUser) return;
                this.logInUser = value;

                this.RaisePropertyChanged("LogInUser");
            }
        }

        /// <summary>
        /// 经纪商服务器
        /// </summary>
        [XmlIgnore]
        public string TradeServerDesc
        {
            get
            {
                // Null when no server has been set.
                return TradeServer?.GetDesc();
            }
            set
            {
                // Creates a server on demand so the text has somewhere to go. The notice is raised
                // even when the text is unchanged.
                if (TradeServer == null)
                    TradeServer = new torsafen.Server();

                TradeServer.SetDesc(value);
                this.RaisePropertyChanged("TradeServerDesc");
            }
        }

        private torsafen.Server tradeServer;

        /// <summary>
        /// 经纪商服务器
        /// </summary>
        public torsafen.Server TradeServer
        {
            get
            {
                return this.tradeServer;
            }
            set
            {
                // No equality check, so every assignment, including the one in SetTradeUser,
                // refreshes bindings on TradeServerDesc.
                this.tradeServer = value;
                this.RaisePropertyChanged("TradeServerDesc");
            }
        }

        private string loginUserNote;
        /// <summary>
        /// 登录用户名
        /// </summary>
        public string LoginUserNote
        {
            get
            {
                return this.loginUserNote;
            }
            set
            {
                if (value == this.loginUserNote) return;
                this.loginUserNote = value;

                this.RaisePropertyChanged("LoginUserNote");
            }
        }

        private string seat;
        /// <summary>
        /// 坐席用户名
        /// </summary>
        public string Seat
        {
            get
            {
                return this.seat;
            }
            set
            {
                if (value == this.Seat) return;
                this.seat = value;

                this.RaisePropertyChanged("Seat");

                // 设置新坐席
                // 设置交易通道
                var find = this.Channels.Find(c => string.Compare(c.seat, value) == 0);
                // When no channel matches, the channel id is cleared and TradeAddr below becomes
                // empty. Otherwise TradeAddr lists each of the channel's servers by its GetDesc
                // text, or stays empty when that channel has no server list.
                this.TradeChannelId = (find == null ? string.Empty : find.id);

                // 设置地址列表
                this.TradeAddr = (find == null || find.serverList == null ? new ObservableCollection<string>() :
                                 new ObservableCollection<string>(find.serverList.Select(c => c.GetDesc())));
            }
        }

        private string tradeChannelId;

        /// <summary>
        /// 经纪商交易通道
        /// </summary>
        public string TradeChannelId
        {
            get
            {
                return this.tradeChannelId;
            }
            set
            {
                if (value == this.tradeChannelId) return;
                this.tradeChannelId = value;

                this.RaisePropertyChanged("TradeChannelId");
            }
        }

        private string comdId;
        /// <summary>
        /// 经纪商Id
        /// </summary>
        public string ComdId
        {
            get
            {
                return this.comdId;
            }
            set
            {
                if (value == this.comdId) return;
                this.comdId = value;

                this.RaisePropertyChanged("ComdId");
            }
        }

        private string accName;
        /// <summary>
        /// 交易者名称
        /// </summary>
        public string AccName
        {
            get { return this.accName; }
            set
            {
                if (value == this.accName) return;
                this.accName = value;
                this.RaisePropertyChanged("AccName");
            }
        }

        private bool enable;
        /// <summary>
        /// 交易者状态
        /// </summary>
        public bool Enable
        {
            get { return this.enable; }
            set
            {
                if (value == this.enable) return;
                this.enable = value;
                this.RaisePropertyChanged("Enable");
            }
        }

        private string surName;
        /// <summary>
        /// 交易者昵称
        /// </summary>
        public string SurName
        {
            get { return this.surName; }
            set
            {
                if (value == this.surName) return;
                this.surName = value;
                this.RaisePropertyChanged("SurName");
            }
        }

        private string reserved1;
        /// <summary>
        /// 交易者密码
        /// </summary>
        public string Reserved1
        {
            get { return this.reserved1; }
            set
            {
                if (value == this.reserved1) return;
                this.reserved1 = value;
                this.RaisePropertyChanged("Reserved1");
            }
        }

        private string reserved2;
        /// <summary>
        /// 交易者电话
        /// </summary>
        public string Reserved2
        {
            get { return this.reserved2; }
            set
            {
                if (value == this.reserved2) return;
                this.reserved2 = value;
                this.RaisePropertyChanged("Reserved2");
            }
        }

        private bool isChecked;

        /// <summary>
        /// 是否保存密码
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                if (value == this.isChecked) return;
                this.isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        private string password;

        /// <summary>
        /// 交易密码
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get { return this.password; }
            set
            {
                if (value == this.password) return;
                this.password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        private string pin;

        /// <summary>
        /// PIN码
        /// </summary>
        [XmlIgnore]
        public string PIN
        {
            get { return this.pin; }
            set
            {
                if (value == this.pin) return;
                this.pin = value;
                this.RaisePropertyChanged("PIN");
            }
        }

        private string duetime;

        /// <summary>
        /// 到期时间
        /// </summary>
        public string DueTime
        {
            get
            {
                return this.duetime;
            }
            set
            {
                if (value == this.duetime) return;
                this.duetime = value;
                this.RaisePropertyChanged("DueTime");
            }
        }

        private string info;
        /// <summary>
        /// 备注
        /// </summary>
        public string Info
        {
            get
            {
                return this.info;
            }
            set
            {
                if (value == this.info) return;
                this.info = value;
                this.RaisePropertyChanged("Info");
            }
        }

        private int multipleForUser;
        /// <summary>
        /// 企业版倍数
        /// </summary>
        public int MultipleForUser
        {
            get
            {
                return this.multipleForUser;
            }
            set
            {
                if (value == this.multipleForUser) return;
                this.multipleForUser = value;
                this.RaisePropertyChanged("MultipleForUser");
            }
        }

        private bool isAutoLogin;
        public bool IsAutoLogin
        {
            get { return this.isAutoLogin; }
            set
            {
                this.isAutoLogin = value;
                this.RaisePropertyChanged("IsAutoLogin");
            }
        }

        private string phone;

        /// <summary>
        /// 手机号
        /// </summary>
        [XmlIgnore]
        public string Phone
        {
            get { return this.phone; }
            set
            {
                if (value == this.phone) return;
                this.phone = value;
                this.RaisePropertyChanged("Phone");
            }
        }

        private string phoneCode;

        /// <summary>
        /// 手机验证码
        /// </summary>
        [XmlIgnore]
        public string PhoneCode
        {
            get { return this.phoneCode; }
            set
            {
                if (value == this.phoneCode) return;
                this.phoneCode = value;
                this.RaisePropertyChanged("PhoneCode");
            }
        }

        private torsafen.NativeChannelTradeType tradeType;
        /// <summary>
        /// 交易类型-基础版、企业版
        /// </summary>
        public torsafen.NativeChannelTradeType TradeType
        {
            get { return this.tradeType; }
            set
            {
                if (value == this.tradeType) return;
                this.tradeType = value;
                this.RaisePropertyChanged("TradeType");
            }
        }

        /// <summary>
        /// The identity key. Equals and GetHashCode use only this field, and ConvertCore copies it
        /// into the login request.
        /// </summary>
        public torsafen.NativeInterLoginId AccountIndex;

        #region ICloneable Members

        /// <summary>
        /// The copy is rebuilt from the same native TradeUser, so any field not named in the
        /// initializer comes from that object rather than from this entity's current values. The
        /// initializer writes seat straight to the field, skipping the Seat lookup. It copies
        /// TradeAddr and Channels into new collections whose elements are shared, and TradeServer
        /// is the same Server object.
        /// </summary>
        public object Clone()
        {
            //防止Clone后出现映射关系。此处用New
            return new TradeUserEntity(this.TradeUser)
            {
                isChecked = this.isChecked,
                password = this.password,
                pin = this.pin,
                info = this.info,
                isAutoLogin = this.isAutoLogin,
                multipleForUser = this.multipleForUser,
                TradeServer = tradeServer,
                seat = this.seat,
                TradeAddr = new ObservableCollection<string>(this.TradeAddr),
                TradeChannelId = this.TradeChannelId,
                ComdId = this.ComdId,
                tradeType = this.tradeType,
                Channels = new List<torsafen.TradeChannel>(Channels),
            };
        }

        #endregion

        /// <summary>
        /// TradeUserEntity的属性克隆成TradeUser
        /// </summary>
        public void ClonePropertyToTradeUser()
        {
            // Returns without doing anything when there is no native user.
            if (TradeUser == null)
                return;

            // Only these fields go back. Broker, Investor, LogInUser and the other properties are
            // not written to the native object. A missing server writes a null address.
            TradeUser.tradeServerAddr = TradeServer?.ip;
            TradeUser.seat = this.Seat;
            TradeUser.tradeChannelId = this.TradeChannelId;
            TradeUser.psw = this.Password;
            TradeUser.pin = this.PIN;
            TradeUser.ComdId = this.ComdId;
            TradeUser.tradeType = (int)tradeType;
        }

        /// <summary>
        /// Only AccountIndex decides equality, so two entities with different seats or passwords
        /// still compare equal if it matches. GetHashCode uses the same key, so the entity behaves
        /// consistently as a dictionary key or in Contains.
        /// </summary>
        public override bool Equals(object obj)
        {
            TradeUserEntity other = obj as TradeUserEntity;
            if (other == null)
                return false;

            return this.AccountIndex.Equals(other.AccountIndex);
        }
        public override int GetHashCode()
        {
            return this.AccountIndex.GetHashCode();
        }

        /// <summary>
        /// 日志用的账户简述：期货公司、经纪商和登录账号，不含密码
        /// </summary>
        public string GetSimpleInfo()
        {
            // For example, ComdId "A", Broker "B" and LogInUser "C" give "[A B C]". Null parts
            // print as empty.
            return string.Format("[{0} {1} {2}]", this.ComdId, this.Broker, this.LogInUser);
        }

        /// <summary>
        /// 日志用的账户详述：简述加交易通道、地址、市场和类型，不含密码
        /// </summary>
        public string GetDetailInfo()
        {
            // TradeServerDesc may be null, which string.Format prints as an empty string.
            return string.Format("{0} 通道:{1} 地址:{2} 市场:{3} 类型:{4}", this.GetSimpleInfo(), this.TradeChannelId, this.TradeServerDesc, this.MarketType, this.TradeType);
        }

        public static ETradeUserLoginStatu ConverToLoginStatu(torsafen.NativeAccountStatus statu)
        {
            // Any status outside the two lists below falls back to LoginOrLogouting.
            ETradeUserLoginStatu loginStatu = ETradeUserLoginStatu.LoginOrLogouting;
            switch (statu)
            {
                case torsafen.NativeAccountStatus.AS_LOGINED:
                case torsafen.NativeAccountStatus.AS_SYNC_DARA:
                case torsafen.NativeAccountStatus.AS_ON_SERVICE:
                    loginStatu = ETradeUserLoginStatu.Logined;
                    break;
                case torsafen.NativeAccountStatus.AS_INIT:
                case torsafen.NativeAccountStatus.AS_LOGOUT:
                case torsafen.NativeAccountStatus.AS_CONNCT_FAILED:
                    loginStatu = ETradeUserLoginStatu.UnLogined;
                    break;
            }

            return loginStatu;
        }


    }

    /// <summary>
    /// 单个交易账户配置(对注册表信息进行整合）
    /// </summary>
    public class SingleTradeUserConfig
    {
        public SingleTradeUserConfig()
        {
        }

        /// <summary>
        /// Takes only the fields needed to restore a login, and keeps the server as its ip alone.
        /// </summary>
        public SingleTradeUserConfig(TradeUserEntity entity)
        {
            this.ComdId = entity.ComdId;
            this.Broker = entity.Broker;
            this.TradeChannelId = entity.TradeChannelId;
            TradeServerAddr = entity.TradeServer?.ip;
            this.LogInUser = entity.LogInUser;
            this.IsSavePwd = entity.IsChecked;
            // The password is stored encrypted only when saving was chosen; otherwise an empty
            // string is kept.
            this.Password = IsSavePwd ? DesEncrypt.GetEncryptPwd(entity.Password) : string.Empty;
            this.TradeType = entity.TradeType;
        }

        public void CopyTo(TradeUserEntity entity)
        {
            entity.ComdId = this.ComdId;
            entity.Broker = this.Broker;
            entity.TradeChannelId = this.TradeChannelId;
            // Restores a server carrying just the ip, replacing whatever server object the entity
            // had.
            entity.TradeServer = new torsafen.Server() { ip = this.TradeServerAddr };
            entity.LogInUser = this.LogInUser;
            entity.IsChecked = this.IsSavePwd;
            // When saving was off, this overwrites the entity's password with an empty string.
            entity.Password = IsSavePwd ? DesEncrypt.GetDecryptPwd(Password) : string.Empty;
            entity.TradeType = this.TradeType;
        }

        /// <summary>
        /// Marked XmlIgnore, so it is left out of the saved XML.
        /// </summary>
        [XmlIgnore]
        public byte[] ImageDelete { get; set; }

        /// <summary>
        /// 经纪商id
        /// </summary>
        public string ComdId { get; set; }

        /// <summary>
        /// 经纪商名字
        /// </summary>
        public string Broker { get; set; }

        /// <summary>
        /// 交易通道id
        /// </summary>
        public string TradeChannelId { get; set; }

        /// <summary>
        /// 交易地址 
        /// </summary>
        public string TradeServerAddr { get; set; }

        /// <summary>
        /// 交易账号  
        /// <remarks>认证账号|登录账号</remarks>
        /// </summary>
        public string LogInUser { get; set; }

        /// <summary>
        /// 交易密码
        /// <remarks>加密后的字符</remarks>
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 是否保存密码 
        /// </summary>
        public bool IsSavePwd { get; set; }

        /// <summary>
        /// 交易类型
        /// </summary>
        public torsafen.NativeChannelTradeType TradeType { get; set; }

        /// <summary>
        /// 判断是否是同一个账户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool EqualUser(TradeUserEntity user)
        {
            return EqualUser(user.Broker, user.LogInUser);
        }
        /// <summary>
        /// 判断是否是同一个账户
        /// </summary>
        /// <param name="broker"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public bool EqualUser(string broker, string account)
        {
            // Account identity here is broker name plus login account, not AccountIndex.
            // string.Compare treats two nulls as equal.
            return string.Compare(Broker, broker) == 0 && string.Compare(LogInUser, account) == 0;
        }
    }

    /// <summary>
    /// 将TradeUserEntity转换为TradeUserLogin的扩展方法
    /// </summary>
    public static class TradeUserEntityExtensions
    {
        /// <summary>
        /// Get TradeUserLogin from TradeUserEntity, where channel and account name from 
        /// TradeUserEntity
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static torsafen.TradeUserLogin Convert(this TradeUserEntity user)
        {
            // Builds the shared fields first, then attaches the channel whose id equals
            // TradeChannelId. With no channels, or no match, the request has no channel set.
            var result = ConvertCore(user);
            var channels = user.Channels;
            if(channels.IsNullOrEmpty())
            {
                return result; 
            }
            var channel = channels.FirstOrDefault(c => c.id == user.TradeChannelId);
            if (channel != null)
            {
                SetChannel(result, user, channel);
            }
            return result;
        }

        /// <summary>
        /// Get TradeUserLogin from TradeUserEntity, where account name from TradeUserEntity
        /// </summary>
        /// <param name="user"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static torsafen.TradeUserLogin Convert(this TradeUserEntity user, torsafen.TradeChannel channel)
        {
            var result = ConvertCore(user);
            SetChannel(result, user, channel);
            return result;
        }

        /// <summary>
        /// Get TradeUserLogin from TradeUserEntity, and where the account name, server from user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="channel"></param>
        /// <param name="server"></param>
        /// <returns></returns>
        public static torsafen.TradeUserLogin Convert(this TradeUserEntity user, torsafen.TradeChannel channel, torsafen.Server server)
        {
            var result = ConvertCore(user);
            SetChannel(result, user, channel, server);
            return result;
        }

        /// <summary>
        /// Copies the fields every overload shares: broker id, account index, password, PIN, and
        /// trade type as an int.
        /// </summary>
        private static torsafen.TradeUserLogin ConvertCore(this TradeUserEntity user)
        {
            return new torsafen.TradeUserLogin()
            {
                comdid = user.ComdId,
                accountIndex = user.AccountIndex,
                psw = user.Password,
                tradeType = (int)user.TradeType,
                pin = user.PIN,
            };
        }

        private static void SetChannel(torsafen.TradeUserLogin tul, TradeUserEntity user, torsafen.TradeChannel channel)
        {
            // Uses the entity's own TradeServer, which may be null.
            SetChannel(tul, user, channel, user.TradeServer);
        }

        private static void SetChannel(this torsafen.TradeUserLogin tul, TradeUserEntity user, torsafen.TradeChannel channel, torsafen.Server server)
        {
            // The request gets a clone of the channel, and the clone's server list is replaced by
            // a one-element list holding server, so login targets that single server. A null
            // server gives a list that holds null.
            tul.channel = channel.Clone();
            tul.channel.serverList = new List<torsafen.Server>() { server };
        }

        public static torsafen.Broker GetBroker(this TradeUserEntity user)
        {
            // Builds the broker id and name from ComdId and Broker.
            return new torsafen.Broker() { id = user.ComdId, name = user.Broker };
        }
    }
}
