/*
 * A container that groups the message tip, filter and update-type settings into one object. The
 * constructor fills all three with fresh defaults, so none of them is null on a new model.
 */
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class MsgSettingModel
    {
        /// <summary>
        /// 消息提醒设置
        /// </summary>
        private MsgTipSetting msgTip;
        /// <summary>
        /// 消息提醒设置
        /// </summary>
        public MsgTipSetting MsgTip
        {
            get { return msgTip; }
            set
            {
                msgTip = value;
            }
        }

        /// <summary>
        /// 消息过滤设置
        /// </summary>
        private MsgFilterSetting msgFilter;
        /// <summary>
        /// 消息过滤设置
        /// </summary>
        public MsgFilterSetting MsgFilter
        {
            get { return msgFilter; }
            set
            {
                msgFilter = value;
            }
        }

        public MsgUpdateTypeSetting MsgUpdateTypeSetting { get; set; }
         
        /// <summary>
        /// The setters do no null check and raise no notifications, so replacing a whole section
        /// later is not announced to bindings.
        /// </summary>
        public MsgSettingModel()
        {
            MsgTip = new MsgTipSetting();
            MsgFilter = new MsgFilterSetting();
            MsgUpdateTypeSetting = new MsgUpdateTypeSetting();
        }
    }
}
