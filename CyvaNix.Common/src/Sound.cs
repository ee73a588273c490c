using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using CyvaNix.Log;

namespace CyvaNix.Sound
{
    /// <summary>
    /// 声音编号，即 SoundItem.SoundID
    /// </summary>
    public static class SoundIDs
    {
        public const string System = "1";
        public const string LoginIn = "101";
        public const string LoginOut = "102";
        public const string Error = "103";
        public const string Quote = "2";
        public const string Quote_Connect = "201";
        public const string Quote_DisConnect = "202";
        public const string Trade = "3";
        public const string Trade_Login = "301";
        public const string Trade_Connect = "302";
        public const string Trade_DisConnect = "303";
        public const string Trade_SendOrder = "304";
        public const string Trade_SendCancelOrder = "305";
        public const string Trade_Success = "306";
        public const string Trade_Error = "307";
    }

    /// <summary>
    /// 一项声音设置：ParentID 为 "-1" 的是分组
    /// </summary>
    public class SoundItem : ICloneable
    {
        private bool m_IsEnabled = true;

        public string SoundID { get; set; }

        public string ParentID { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// 声音文件，相对路径按程序目录解析
        /// </summary>
        public string Path { get; set; }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                if (m_IsEnabled == value)
                {
                    return;
                }
                m_IsEnabled = value;
                EnableChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EnableChanged;

        public object Clone()
        {
            return new SoundItem { SoundID = SoundID, ParentID = ParentID, Title = Title, Path = Path, m_IsEnabled = m_IsEnabled };
        }

        /// <summary>
        /// 取用户可改的部分：文件和开关
        /// </summary>
        public void UpdateCustom(SoundItem src)
        {
            Path = src.Path;
            m_IsEnabled = src.IsEnabled;
        }
    }

    public static class SoundHelper
    {
        private static List<SoundItem> m_SoundList;

        static SoundHelper()
        {
            DefSoundList = new List<SoundItem>
            {
                Group(SoundIDs.System, "系统"),
                Item(SoundIDs.LoginIn, SoundIDs.System, "登录", "Login.wav"),
                Item(SoundIDs.LoginOut, SoundIDs.System, "退出", "Logout.wav"),
                Item(SoundIDs.Error, SoundIDs.System, "错误", "Error.wav"),
                Group(SoundIDs.Quote, "行情"),
                Item(SoundIDs.Quote_Connect, SoundIDs.Quote, "行情连接", "Connect.wav"),
                Item(SoundIDs.Quote_DisConnect, SoundIDs.Quote, "行情断开", "DisConnect.wav"),
                Group(SoundIDs.Trade, "交易"),
                Item(SoundIDs.Trade_Login, SoundIDs.Trade, "交易登录", "Login.wav"),
                Item(SoundIDs.Trade_Connect, SoundIDs.Trade, "交易连接", "Connect.wav"),
                Item(SoundIDs.Trade_DisConnect, SoundIDs.Trade, "交易断开", "DisConnect.wav"),
                Item(SoundIDs.Trade_SendOrder, SoundIDs.Trade, "委托", "SendOrder.wav"),
                Item(SoundIDs.Trade_SendCancelOrder, SoundIDs.Trade, "撤单", "CancelOrder.wav"),
                Item(SoundIDs.Trade_Success, SoundIDs.Trade, "成交", "Success.wav"),
                Item(SoundIDs.Trade_Error, SoundIDs.Trade, "交易错误", "Error.wav"),
            };
            m_SoundList = DefSoundList;
        }

        private static SoundItem Group(string id, string title)
        {
            return new SoundItem { SoundID = id, ParentID = "-1", Title = title };
        }

        private static SoundItem Item(string id, string parentId, string title, string file)
        {
            return new SoundItem { SoundID = id, ParentID = parentId, Title = title, Path = System.IO.Path.Combine("Sound", file) };
        }

        /// <summary>
        /// 缺省声音设置
        /// </summary>
        public static List<SoundItem> DefSoundList { get; private set; }

        public static void SetSoundList(List<SoundItem> soundList)
        {
            m_SoundList = soundList ?? DefSoundList;
        }

        /// <summary>
        /// 播放声音：本项和所在分组都开启时才播放
        /// </summary>
        public static void PlaySound(string soundID)
        {
            var sound = m_SoundList.FirstOrDefault(c => c.SoundID == soundID);
            if (sound == null || !sound.IsEnabled)
            {
                return;
            }
            var group = m_SoundList.FirstOrDefault(c => c.SoundID == sound.ParentID);
            if (group != null && !group.IsEnabled)
            {
                return;
            }
            PlaySoundByFile(sound.Path);
        }

        public static void PlaySoundByFile(string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (!File.Exists(path))
            {
                Logger.Warn("声音文件不存在:" + path);
                return;
            }
            try
            {
                using (var player = new SoundPlayer(path))
                {
                    player.Play();
                }
            }
            catch (Exception e)
            {
                Logger.Error("播放声音失败:" + path, e);
            }
        }
    }
}
