/*
 * Builds an in-memory list of ticker entries from a data directory and answers lookups by ticker
 * symbol. The constructor first checks the directory, then loads records from only one container
 * file: the user-data file if it exists, otherwise the encrypted-data file, otherwise the plain
 * data file. Each loader reads a header that gives a record count, then reads that many records
 * into the shared list. The list is sorted by title once loading finishes.
 */
using System;
using System.IO;
using System.Linq;
using PortfolioManager.Extensions;

public sealed class SecurityCatalog
{
	private readonly DirectoryInfo _applicationSettingsDirectoryInfo;
	private readonly ResultList<ITickerIdentity> _applicationSettingDatabases;

	public SecurityCatalog(string applicationSettingsDirectoryInfo)
	{
		// The plain data file must exist even when the user-data or encrypted container is the one
		// actually loaded.
		if (!IsValidDataDirectory(applicationSettingsDirectoryInfo))
		{
			throw new Exception("Invalid ApplicationSettings package exception");
		}

		_applicationSettingsDirectoryInfo = new DirectoryInfo(applicationSettingsDirectoryInfo);
		_applicationSettingDatabases = new ResultList<ITickerIdentity>();

		// Short-circuit order sets the precedence: the encrypted file is checked only when the
		// user-data file is absent, and the plain file is read only when both are absent.
		if (!LoadUsersContainer())
		{
			if (!LoadEncryptedApplicationSettingsContainer())
			{
				LoadApplicationSettingContainer();
			}
		}

		_applicationSettingDatabases.SortByTitle();
	}

	public int GetEntryCount()
	{
		return _applicationSettingDatabases.Count;
	}

	/// <summary>
	/// A missing directory throws DirectoryNotFoundException instead of returning false. An
	/// existing directory without the data file returns false.
	/// </summary>
	public static bool IsValidDataDirectory(string directoryLocation)
	{
		var di = new DirectoryInfo(directoryLocation);
		if (! di.Exists)
		{
			throw new DirectoryNotFoundException("Unable to load directory, directory not found: " + directoryLocation);
		}

		return File.Exists(Path.Combine(di.FullName, FileNames.Data.Path));
	}

	private void LoadApplicationSettingContainer()
	{
		using (var reader = new RecordReader(Path.Combine(_applicationSettingsDirectoryInfo.FullName, FileNames.Data.Path)))
		{
			var header = MasterFileHeader.ReadHeader(reader);
			// The loop reads exactly the header's count of records. A count of zero leaves the
			// list empty.
			for (var i = 0; i < header.GetKeyCount(); i++)
			{
				var record = TickerRecord.ReadFrom(reader);
				_applicationSettingDatabases.Add(record);
			}
		}
	}

	private bool LoadEncryptedApplicationSettingsContainer()
	{
		var path = Path.Combine(_applicationSettingsDirectoryInfo.FullName, FileNames.EncryptedData.Path);
		if (File.Exists(path))
		{
			using (var reader = new RecordReader(path))
			{
				var header = StreamOffsetReader.FromStream(reader);
				for (var i = 0; i < header.GetKeyCount(); i++)
				{
					var record = StockRecord.ReadRecord(reader);
					_applicationSettingDatabases.Add(record);
				}
			}

			return true;
		}

		return false;
	}

	private bool LoadUsersContainer()
	{
		var path = Path.Combine(_applicationSettingsDirectoryInfo.FullName, FileNames.UserData.Path);
		if (File.Exists(path))
		{
			using (var reader = new RecordReader(path))
			{
				var header = FileHeader.Read(reader);
				for (var i = 0; i < header.GetKeyCount(); i++)
				{
					var record = XMasterRecord.ReadFrom(reader);
					_applicationSettingDatabases.Add(record);
				}
			}

			return true;
		}

		return false;
	}

	public bool ContainsTicker(string name)
	{
		ITickerIdentity dc = new TickerSymbolKey(name);
		// A key is built from the name alone and located with IndexOf; a negative index means
		// there is no match.
		if (_applicationSettingDatabases.IndexOf(dc) < 0)
		{
			return false;
		}

		return true;
	}

	public string[] GetTickerSymbols()
	{
		return _applicationSettingDatabases.Select(d => d.TickerSymbol).ToArray();
	}

	public PriceHistoryFile GetSecurityView(string name)
	{
		ITickerIdentity dummy = new TickerSymbolKey(name);
		var index = _applicationSettingDatabases.IndexOf(dummy);
		// An unknown name throws here rather than returning null.
		if (index < 0)
		{
			throw new Exception("Application setting database not found");
		}

		return new PriceHistoryFile(_applicationSettingDatabases[index], _applicationSettingsDirectoryInfo);
	}
}
