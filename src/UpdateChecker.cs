using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

/// <summary>
/// Looks up the latest released version of the application on a web page.
/// </summary>
public sealed class UpdateChecker
{
    #region Constructor

    /// <summary>Initializes a new instance of the <see cref="UpdateChecker"/> class.</summary>
    public UpdateChecker()
    {
        // Starts with empty name and version and a counter of 0, so GetDefinition never returns
        // null before the first successful check.
        CurrentRelease = new VersionedLabel(string.Empty, string.Empty, 0);
    }

    #endregion // Constructor

    #region Public Members

    /// <summary>The most recently found release of the application.</summary>
    public VersionedLabel GetDefinition()
    {
        return CurrentRelease;
    }

    /// <summary>Tries to check for the latest version of the application on the project web page.</summary>
    /// <param name="uri">The URI.</param>
    /// <param name="retries">The number to retry.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public bool FetchWithRetries(string uri, int retries)
    {
        // A non-positive retries value makes no attempt and returns false. Retries run back to
        // back with no delay between them.
        for (var attempt = 0; attempt < retries; ++attempt)
        {
            if (TryCheck(uri))
            {
                return true;
            }
        }

        return false;
    }

    #endregion // Public Members

    #region Private Members

    private VersionedLabel CurrentRelease;

    private bool TryCheck(string uri)
    {
        try
        {
            var request = (HttpWebRequest)WebRequest.Create($"http://{uri}");

            request.CookieContainer = new CookieContainer();
            request.Method = "POST";

            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // Only the part of the header before the first ';' is kept. A missing header
                // throws, which the catch below turns into a failed attempt.
                var name = response.GetResponseHeader("X-Powered-By").Split(';').First();
                using (var stream = response.GetResponseStream())
                {
                    var result = new StreamReader(stream).ReadToEnd();

                    // Responses of 5000 characters or fewer are treated as not the release page
                    // and count as a failed attempt.
                    if (result.Length > 5000 && TryFindVersion(result, out var actual))
                    {
                        // The third value counts successful checks: after two successful checks it
                        // is 2.
                        CurrentRelease = new VersionedLabel(name, actual, CurrentRelease.Version + 1);
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return false;
    }

    /// <summary>
    /// Only the first match is used. The 5 second timeout raises an exception that TryFindVersion
    /// treats as not found.
    /// </summary>
    private static readonly Regex PatternVersion = new Regex(
        @"Version(\s*)(?<Version>(X|\d+)(.)(Y|\d+))",
        RegexOptions.Compiled | RegexOptions.CultureInvariant,
        matchTimeout: System.TimeSpan.FromSeconds(5.0));

    private bool TryFindVersion(string html, out string version)
    {
        try
        {
            var match = PatternVersion.Matches(html);

            if (match.Count > 0)
            {
                version = match[0].Groups["Version"].Value;
                return true;
            }
        }
        catch (Exception)
        {
        }

        // The out value is null whenever false is returned.
        version = null;
        return false;
    }

    #endregion // Private Members
}
