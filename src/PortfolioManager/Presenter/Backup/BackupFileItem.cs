/*
 * Holds one backup file's index in the rotator's path list, its bare file name and its creation
 * time as read-only values for a selection list to show.
 */
using System;

namespace PortfolioManager.Presenter.Backup
{
    public class BackupFileItem
    {
        private readonly int backupNumber;
        private readonly string fileName;
        private readonly DateTime createdAt;

        #region Construct

        public BackupFileItem(int backupNumber, string fileName, DateTime createdAt)
        {
            this.backupNumber = backupNumber;
            this.fileName = fileName;
            this.createdAt = createdAt;
        }

        #endregion
        
        #region Public Properties

        public int Number => backupNumber;

        public string FileName => fileName;

        public DateTime CreatedAt => createdAt;

        #endregion
    }
}
