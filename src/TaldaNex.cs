/*
 * Keeps the main form's size and location in fields and copies them to and from the application's
 * persisted settings, logging any failure and returning false instead of throwing. A static holder
 * gives the program one shared logger and one settings object.
 */
using System;

namespace TaldaNex {
    internal class Settings {
        private void LogInternal(string Message, string Detail = "", MessageType mType = MessageType.eSeriousError) {
            Shared.LG.AddMsg(Message, Detail, mType);
        }
        /// <summary>
        /// Fields are written into the store before Save, so Save persists whatever values the
        /// fields hold at call time.
        /// </summary>
        internal bool SaveSettings() {
            try {
                Properties.Settings.Default.FrmMainSize = this.FrmMainSize;
                Properties.Settings.Default.FrmMainLocation = this.FrmMainLocation;
                Properties.Settings.Default.Save();
                return true;
            } catch (Exception ex) {
                LogInternal("Error in procedure 'SaveSettings'.", ex.Message, MessageType.eSeriousError);
                return false;
            }
        }
        internal bool LoadSettings() {
            try {
                // Reload rereads persisted values, discarding anything assigned to the store but
                // not yet saved, before the fields are overwritten.
                Properties.Settings.Default.Reload();
                this.FrmMainSize = Properties.Settings.Default.FrmMainSize;
                this.FrmMainLocation = Properties.Settings.Default.FrmMainLocation;
                return true;
            } catch (Exception ex) {
                LogInternal("Error in procedure 'LoadSettings'. ", ex.Message, MessageType.eSeriousError);
                return false;
            }
        }
        /// <summary>
        /// These defaults hold until LoadSettings assigns the stored values.
        /// </summary>
        internal System.Drawing.Size FrmMainSize = new System.Drawing.Size(439, 469);
        internal System.Drawing.Point FrmMainLocation = new System.Drawing.Point(100, 100);
    }
    internal static class Shared {
        public static Logging LG = new Logging();
        public static Settings ST = new Settings();
    }
}
