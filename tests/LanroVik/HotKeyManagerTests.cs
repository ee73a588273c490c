using System;
using System.Linq;
using System.Windows.Forms;
using HotkeyManagement.Win;
using Xunit;

namespace Tests.LanroVik
{
    public class HotKeyManagerTests
    {
        [Fact]
        public void ATakenCombinationIsRefusedAndFoundByItsText()
        {
            var manager = new HotKeyManager(null);
            manager.AddLocalHotKey(new LocalHotKey("open", Modifiers.Control | Modifiers.Shift, Keys.K));

            Assert.Throws<InvalidOperationException>(() => manager.AddLocalHotKey(new LocalHotKey("other", Modifiers.Control | Modifiers.Shift, Keys.K)));
            Assert.True(manager.HotKeyExists(HotKeyShared.CombineShortcut(Modifiers.Control | Modifiers.Shift, Keys.K), HotKeyManager.CheckKey.Local));
            Assert.False(manager.HotKeyExists(Keys.K, Modifiers.Control));
            Assert.Single(manager.EnumerateLocalHotKeys);
        }
    }
}
