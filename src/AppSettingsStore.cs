/*
 * Locates a settings directory, loads eleven settings objects from files there, and exposes them
 * through one shared instance. The private constructor picks the directory, builds one file path
 * per settings kind, then calls LoadSettings and SaveSettings, so every file exists and has been
 * rewritten once before the instance is used. LoadSettings reads each file through
 * ReadOrCreateFromJsonFileIfMissing, creating and saving defaults where a file is absent. User
 * settings can be replaced through property setters, but nothing reaches disk until SaveSettings
 * runs.
 */
using System;
using System.IO;
using System.Linq;

using PortfolioManager.AppSetting;

/// <summary>
/// An instance of this class represents all settings.
/// </summary>
public sealed class AppSettingsStore
{
    /// <summary>
    /// Paths are fixed once in the constructor and shared by LoadSettings and SaveSettings, so a
    /// reload reads the same files the last save wrote.
    /// </summary>
    private readonly string _developerFormulaSettingsPath;
    private readonly string _developerGeneralSettingsPath;
    private readonly string _developerTickerDataSettingsPath;
    private readonly string _developerDataFeedSettingsPath;
    private readonly string _developerMessageManagerSettingsPath;
    private readonly string _userDataFeedSettingsPath;
    private readonly string _userGeneralSettingsPath;
    private readonly string _userTickerDataSettingsPath;
    private readonly string _userPortfolioManagementSettingsPath;
    private readonly string _userEvaluationSettingsPath;
    private readonly string _userLicenseSettingsPath;

    // Singleton, created at startup.
    private static readonly AppSettingsStore _instance = new AppSettingsStore();

    // 'volatile' so that updating the settings is immediately visible to other threads. 
    private volatile IReadOnlyDeveloperFormulaSettings _developerFormulaSettings;
    private volatile IReadOnlyDeveloperGeneralSettings _developerGeneralSettings;
    private volatile IReadOnlyDeveloperTickerDataSettings _developerTickerDataSettings;
    private volatile IReadOnlyDeveloperDataFeedSettings _developerDataFeedSettings;
    private volatile IReadOnlyDeveloperMessageManagerSettings _developerMessageManagerSettings;
    private volatile IReadOnlyUserDataFeedSettings _userDataFeedSettings;
    private volatile IReadOnlyUserGeneralSettings _userGeneralSettings;
    private volatile IReadOnlyUserTickerDataSettings _userTickerDataSettings;
    private volatile IReadOnlyUserPortfolioManagementSettings _userPortfolioManagementSettings;
    private volatile IReadOnlyUserEvaluationSettings _userEvaluationSettings;
    private volatile IReadOnlyUserLicenseSettings _userLicenseSettings;

    /// <summary>
    /// Order matters: the directory must be chosen before paths are combined, and paths must be set
    /// before LoadSettings reads them. Because this runs from the static field initializer, an
    /// exception here, such as no usable directory, surfaces as a TypeInitializationException on
    /// first use of the type.
    /// </summary>
    private AppSettingsStore()
    {
        string appSettingsDirectory = GetAppSettingsDirectory();

        PathUtil.EnsureDirectory(appSettingsDirectory);

        _developerFormulaSettingsPath = Path.Combine(appSettingsDirectory, "DeveloperFormulaSettings.json");
        _developerGeneralSettingsPath = Path.Combine(appSettingsDirectory, "DeveloperGeneralSettings.json");
        _developerTickerDataSettingsPath = Path.Combine(appSettingsDirectory, "DeveloperTickerDataSettings.json");
        _developerDataFeedSettingsPath = Path.Combine(appSettingsDirectory, "DeveloperDataFeedSettings.json");
        _developerMessageManagerSettingsPath = Path.Combine(appSettingsDirectory, "DeveloperMessageManagerSettings.json");
        _userDataFeedSettingsPath = Path.Combine(appSettingsDirectory, "UserDataFeedSettings.json");
        _userGeneralSettingsPath = Path.Combine(appSettingsDirectory, "UserGeneralSettings.json");
        _userTickerDataSettingsPath = Path.Combine(appSettingsDirectory, "UserTickerDataSettings.json");
        _userPortfolioManagementSettingsPath = Path.Combine(appSettingsDirectory, "UserPortfolioManagementSettings.json");
        _userEvaluationSettingsPath = Path.Combine(appSettingsDirectory, "UserEvaluationSettings.json");
        _userLicenseSettingsPath = Path.Combine(appSettingsDirectory, "UserLicenseSettings.json");

        // Saving right after loading rewrites every file from the loaded objects, so a file that
        // LoadSettings had to create is written twice.
        LoadSettings();
        SaveSettings();
    }

    public static AppSettingsStore Instance => _instance;

    /// <summary>
    /// Each field is replaced on its own, so a thread reading during a reload may see some new and
    /// some old settings objects. Any user settings replaced through the setters but not yet saved
    /// are overwritten by the file contents.
    /// </summary>
    public void LoadSettings()
    {
        _developerFormulaSettings = ReadOrCreateFromJsonFileIfMissing(() => new DeveloperFormulaSettings(), _developerFormulaSettingsPath);
        _developerGeneralSettings = ReadOrCreateFromJsonFileIfMissing(() => new DeveloperGeneralSettings(), _developerGeneralSettingsPath);
        _developerTickerDataSettings = ReadOrCreateFromJsonFileIfMissing(() => new DeveloperTickerDataSettings(), _developerTickerDataSettingsPath);
        _developerDataFeedSettings = ReadOrCreateFromJsonFileIfMissing(() => new DeveloperDataFeedSettings(), _developerDataFeedSettingsPath);
        _developerMessageManagerSettings = ReadOrCreateFromJsonFileIfMissing(() => new DeveloperMessageManagerSettings(), _developerMessageManagerSettingsPath);
        _userDataFeedSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserDataFeedSettings(), _userDataFeedSettingsPath);
        _userGeneralSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserGeneralSettings(), _userGeneralSettingsPath);
        _userTickerDataSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserTickerDataSettings(), _userTickerDataSettingsPath);
        _userPortfolioManagementSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserPortfolioManagementSettings(), _userPortfolioManagementSettingsPath);
        _userEvaluationSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserEvaluationSettings(), _userEvaluationSettingsPath);
        _userLicenseSettings = ReadOrCreateFromJsonFileIfMissing(() => new UserLicenseSettings(), _userLicenseSettingsPath);
    }

    /// <summary>
    /// The relative default folder resolves against the current working directory and is returned
    /// without any write check. An existing but empty default folder is skipped, and the candidates
    /// are searched instead.
    /// </summary>
    private static string GetAppSettingsDirectory()
    {
        const string defaultAppSettingsDirectory = "App Settings";

        if (DirectoryExistsAndHasSettingsFile(defaultAppSettingsDirectory))
            return defaultAppSettingsDirectory;

        // Both candidates end in the same folders and differ only in their first segment. Select
        // is lazy, so environment variables are expanded again each time the sequence is
        // enumerated below.
        var possibleLocations = new[]
        {
            Path.Combine(ResourceStrings.Lookup(-467424868),
                         ResourceStrings.Lookup(-467424864),
                         "PortfolioManager_V1.8",
                         defaultAppSettingsDirectory),
            Path.Combine(ResourceStrings.Lookup(-467423389),
                         ResourceStrings.Lookup(-467424864),
                         "PortfolioManager_V1.8",
                         defaultAppSettingsDirectory)
        }
        .Select(Environment.ExpandEnvironmentVariables);

        // FirstOrDefault stops at the first match, and the whole settings-file pass runs before
        // the writable pass. Example: if the first candidate has no settings files but the second
        // does, the second is chosen. Only when neither holds settings is the first creatable,
        // writable candidate taken, and the second is then never touched.
        var appSettingsDirectory = possibleLocations
            .Where(DirectoryExistsAndHasSettingsFile)
            .Concat(possibleLocations.Where(possibleLocation =>
            {
                // Any exception while creating the directory rejects this candidate instead of
                // ending the search.
                try
                {
                    PathUtil.EnsureDirectory(possibleLocation);
                }
                catch
                {
                    return false;
                }

                return PathUtil.CanWriteToDirectory(possibleLocation);
            }))
            .FirstOrDefault();

        if (appSettingsDirectory != null)
            return appSettingsDirectory;

        // Reached when neither candidate holds settings and neither can be created and written.
        throw new Exception("Failed to find app setting directory.");
    }

    private static bool DirectoryExistsAndHasSettingsFile(string path)
    {
        if (!Directory.Exists(path))
            return false;

        // Only top-level files matching *.json count; subfolders are not searched.
        return CollectionHelpers.HasElements(Directory.GetFiles(path, "*.json"));
    }

    /// <summary>
    /// All eleven objects are written, including developer settings that have no setters.
    /// </summary>
    public void SaveSettings()
    {
        XmlFileSerializer.SaveXml(_developerFormulaSettingsPath, _developerFormulaSettings);
        XmlFileSerializer.SaveXml(_developerGeneralSettingsPath, _developerGeneralSettings);
        XmlFileSerializer.SaveXml(_developerTickerDataSettingsPath, _developerTickerDataSettings);
        XmlFileSerializer.SaveXml(_developerDataFeedSettingsPath, _developerDataFeedSettings);
        XmlFileSerializer.SaveXml(_developerMessageManagerSettingsPath, _developerMessageManagerSettings);
        XmlFileSerializer.SaveXml(_userDataFeedSettingsPath, _userDataFeedSettings);
        XmlFileSerializer.SaveXml(_userGeneralSettingsPath, _userGeneralSettings);
        XmlFileSerializer.SaveXml(_userTickerDataSettingsPath, _userTickerDataSettings);
        XmlFileSerializer.SaveXml(_userPortfolioManagementSettingsPath, _userPortfolioManagementSettings);
        XmlFileSerializer.SaveXml(_userEvaluationSettingsPath, _userEvaluationSettings);
        XmlFileSerializer.SaveXml(_userLicenseSettingsPath, _userLicenseSettings);
    }

    /// <summary>
    /// An existing file is loaded and returned as it is. For a missing file the factory runs and
    /// its result is saved at once, so the file exists after the call.
    /// </summary>
    private static T ReadOrCreateFromJsonFileIfMissing<T>(Func<T> create, string path)
    {
        if (File.Exists(path))
        {
            return XmlFileSerializer.LoadXml<T>(path);
        }
        else
        {
            var newFileObj = create();

            XmlFileSerializer.SaveXml(path, newFileObj);

            return newFileObj;
        }
    }

    /// <summary>
    /// Developer settings have no setter, so they change only when LoadSettings rereads the files.
    /// </summary>
    public IReadOnlyDeveloperFormulaSettings DeveloperFormulaSettings => _developerFormulaSettings;

    public IReadOnlyDeveloperGeneralSettings DeveloperGeneralSettings => _developerGeneralSettings;

    public IReadOnlyDeveloperTickerDataSettings DeveloperTickerDataSettings => _developerTickerDataSettings;

    public IReadOnlyDeveloperDataFeedSettings DeveloperDataFeedSettings => _developerDataFeedSettings;

    public IReadOnlyDeveloperMessageManagerSettings DeveloperMessageManagerSettings => _developerMessageManagerSettings;

    /// <summary>
    /// The setter only swaps the reference. The new value reaches disk at the next SaveSettings and
    /// is lost if LoadSettings runs first.
    /// </summary>
    public IReadOnlyUserDataFeedSettings UserDataFeedSettings
    {
        get => _userDataFeedSettings;
        set => _userDataFeedSettings = value;
    }

    public IReadOnlyUserGeneralSettings UserGeneralSettings
    {
        get => _userGeneralSettings;
        set => _userGeneralSettings = value;
    }

    public IReadOnlyUserTickerDataSettings UserTickerDataSettings
    {
        get => _userTickerDataSettings;
        set => _userTickerDataSettings = value;
    }

    public IReadOnlyUserPortfolioManagementSettings UserPortfolioManagementSettings
    {
        get => _userPortfolioManagementSettings;
        set => _userPortfolioManagementSettings = value;
    }

    public IReadOnlyUserEvaluationSettings UserEvaluationSettings
    {
        get => _userEvaluationSettings;
        set => _userEvaluationSettings = value;
    }

    public IReadOnlyUserLicenseSettings UserLicenseSettings
    {
        get => _userLicenseSettings;
        set => _userLicenseSettings = value;
    }
}
