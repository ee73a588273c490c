/*
 * Backs the sound settings page by holding the saved SoundSettings, the sound item being edited
 * and a most-recent-first list of chosen sound files. The file list is loaded from
 * SystemConfig.SelectedSoundFile in the constructor and written back after every insert or
 * removal. Commands created on first access route play, select, browse and history actions to
 * private handlers, and browsing is handed to the ISoundSettings view. Root sounds can be wired so
 * that toggling one sets the enabled state of its direct children.
 */
using DevExpress.Mvvm;
using CyvaNix.Sound;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Smart.Interface;
using CyvaNix.Log;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    public class SoundSettingsViewModel : ViewModelCore
    {
        /// <summary>
        /// Supplied by the constructor and used only to open the file dialog.
        /// </summary>
        private ISoundSettings view;
        /// <summary>
        /// Must be assigned through SSettings before SoundTree or the enable handlers are used,
        /// because they read its SoundList with no null check on the settings object.
        /// </summary>
        private SoundSettings sSettings;
        SoundItem currentSound;
        BindingList<string> historyFileList;
        DelegateCommand<string> trySoundPlayCmd;
        DelegateCommand<string> soundTreeSelCommand;
        DelegateCommand selectFileCmd;
        DelegateCommand<string> removeFileNameCmd;
        DelegateCommand<string> selectedHistoryFileCmd;
        public SoundSettings SSettings
        {
            get { return sSettings; }
            set { sSettings = value; }
        }
        public SoundItem CurrentSound
        {
            get
            {
                // Created on first read, so this getter never returns null.
                return currentSound ?? (currentSound = new SoundItem());
            }
            set
            {
                currentSound = value;
                RaisePropertyChanged("CurrentSound");
            }
        }

        public List<SoundItem> AllSoundItems { get; private set; }
        public BindingList<string> HistoryFileList
        {
            get
            {
                // Also covers InitData storing a null deserialization result, since the next read
                // then yields an empty list.
                if (historyFileList == null)
                {
                    historyFileList = new BindingList<string>();
                }
                return historyFileList;
            }
            set
            {
                historyFileList = value;
                this.RaisePropertyChanged("HistoryFileList");
            }
        }

        public List<SoundItem> SoundTree
        {
            get
            {
                // Saved paths are copied by SoundID onto the matching entries of
                // SoundHelper.DefSoundList, and ToDictionary throws if two saved items share a
                // SoundID.
                var dicSounds = new Dictionary<string, SoundItem>();
                if (SSettings.SoundList != null)
                {
                    dicSounds = SSettings.SoundList.ToDictionary(it => it.SoundID);
                }
                foreach (var sound in SoundHelper.DefSoundList)
                {
                    if (dicSounds.ContainsKey(sound.SoundID))
                    {
                        sound.Path = dicSounds[sound.SoundID].Path;
                    }
                }
                // The returned tree is built from SSettings.SoundList, not from DefSoundList.
                return TreeHelper.BuildSoundItemTree(SSettings.SoundList);
            }
        }

        public DelegateCommand<string> TrySoundPlayCmd
        {
            get
            {
                if (trySoundPlayCmd == null)
                {
                    trySoundPlayCmd = new DelegateCommand<string>(TrySoundPlayExecute);
                }
                return trySoundPlayCmd;
            }
        }

        public DelegateCommand<string> SoundTreeSelCommand
        {
            get
            {
                if (soundTreeSelCommand == null)
                {
                    soundTreeSelCommand = new DelegateCommand<string>(SoundTreeSelExcute);
                }
                return soundTreeSelCommand;
            }
        }
        public DelegateCommand SelectFileCmd
        {
            get
            {
                if (selectFileCmd == null)
                {
                    selectFileCmd = new DelegateCommand(SelectFileExcute);
                }
                return selectFileCmd;
            }
        }

        public DelegateCommand<string> RemoveFileNameCmd
        {
            get
            {
                if (removeFileNameCmd == null)
                {
                    removeFileNameCmd = new DelegateCommand<string>(RemoveFileNameExecute);
                }
                return removeFileNameCmd;
            }
        }

        public DelegateCommand<string> SelectedHistoryFileCmd
        {
            get
            {
                if (selectedHistoryFileCmd == null)
                {
                    selectedHistoryFileCmd = new DelegateCommand<string>(SelectedHistoryFileExecute);
                }
                return selectedHistoryFileCmd;
            }
        }

        public SoundSettingsViewModel(ISoundSettings view)
        {
            this.view = view;
            InitData();
        }


        private void InitData()
        {
            HistoryFileList = Serializer.XmlDeserializerFromFile<BindingList<string>>(SystemConfig.SelectedSoundFile);

        }
        /// <summary>
        /// 当父声音发生改变时，更改所有子声音的状态
        /// </summary>
        public void AddEnableChangedHandle()
        {
            // Only root items, whose ParentID is "-1", get the handler; each call adds another
            // subscription, so pair every call with SubEnableChangedHandle on the same list.
            foreach (var item in sSettings.SoundList)
            {
                if (item.ParentID == "-1")
                {
                    item.EnableChanged += HandleEnableChanged;
                }
            }
        }
        public void SubEnableChangedHandle()
        {
            foreach (var item in sSettings.SoundList)
            {
                if (item.ParentID == "-1")
                {
                    item.EnableChanged -= HandleEnableChanged;
                }
            }
        }
        void HandleEnableChanged(object sender, EventArgs e)
        {
            SoundItem sound = sender as SoundItem;
            if (sound == null)
                return;
            // Copies the root's IsEnabled onto items whose ParentID equals its SoundID, and deeper
            // descendants are not visited.
            foreach (var item in sSettings.SoundList)
            {
                if (item.ParentID == sound.SoundID)
                {
                    item.IsEnabled = sound.IsEnabled;
                }
            }
        }

        /// <summary>
        /// 插入前先进行判断，历史选择记录中是否存在，存在移除—插入到最上方。
        /// </summary>
        /// <param name="path"></param>
        private void InsertHistoryFile(string path)
        {
            // Null, empty and whitespace-only paths are ignored and nothing is saved.
            if (String.IsNullOrEmpty(path) || string.IsNullOrEmpty(path.Trim()))
            {
                return;
            }
            // Works as move-to-front: with [a, b, c] and path c, c is removed and reinserted,
            // giving [c, a, b], while a new path simply goes on top.
            for (int i = 0; i < HistoryFileList.Count; i++)
            {
                if (HistoryFileList[i] == path)
                {
                    HistoryFileList.Remove(path);
                    break;
                }
            }
            HistoryFileList.Insert(0, path);
            // A failed save is logged and the in-memory list keeps the change, so the list and the
            // file can differ until the next successful write.
            try
            {
                Serializer.XmlSerializerToFile(HistoryFileList, SystemConfig.SelectedSoundFile, System.Text.Encoding.Unicode);
            }
            catch (Exception e)
            {
                Logger.Error("InsertHistoryFile", e);
            }
        }

        private void TrySoundPlayExecute(string @file)
        {
            // The path is passed straight to SoundHelper with no checks here.
            SoundHelper.PlaySoundByFile(@file);
        }

        private void SoundTreeSelExcute(string selNode)
        {
            // Every non-null selection is recorded in the history file list.
            if (selNode != null)
            {
                InsertHistoryFile(selNode.ToString());
            }
        }

        private void SelectFileExcute()
        {
            // Browsing is left to the view, and the chosen file does not pass back through this
            // method.
            view.ShowFileDialog();
        }

        private void RemoveFileNameExecute(string path)
        {
            if (HistoryFileList == null || String.IsNullOrEmpty(path))
            {
                return;
            }
            // Only the first matching entry is removed, and the list is saved even when no entry
            // matched.
            for (int i = 0; i < HistoryFileList.Count; i++)
            {
                if (HistoryFileList[i] == path)
                {
                    HistoryFileList.RemoveAt(i);
                    break;
                }
            }
            try
            {
                Serializer.XmlSerializerToFile(HistoryFileList, SystemConfig.SelectedSoundFile, System.Text.Encoding.Unicode);
            }
            catch (Exception e)
            {
                Logger.Error("RemoveFileNameExecute", e);
            }
        }

        private void SelectedHistoryFileExecute(string selPath)
        {
            if (CurrentSound == null)
            {
                return;
            }
            // Reading CurrentSound creates an empty SoundItem if none was set, so the path then
            // lands on that new item.
            CurrentSound.Path = selPath;
        }
    }
}
