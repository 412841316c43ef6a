/*
 * Validates the general user settings with FluentValidation under the "General" rule set. The raw
 * backup directory path must pass PathUtil's path check. After environment variables are expanded,
 * it must also name a directory that can be written to. Every display precision must be zero or
 * more.
 */
using FluentValidation;
using PortfolioManager.AppSetting;
using System;
using Views;

public sealed class BackupPathValidator : AbstractValidator<IReadOnlyUserGeneralSettings>
{
    public BackupPathValidator()
    {
        RuleSet("General", () =>
        {
            // The path is checked as typed, without expanding environment variables. When it
            // fails, the message builder validates it again to get the reason.
            RuleFor(x => x.RawDatabaseBackupDirectoryPath).Must(IsValidFilePath)
                                                          .WithMessage(x => $"The backup direcotry path is not valid: {GetErrorMeesage(x.RawDatabaseBackupDirectoryPath)}");

            // Here %VAR% tokens are expanded first, so a path like %USERPROFILE%\Backups is tested
            // against the real folder.
            RuleFor(x => x.RawDatabaseBackupDirectoryPath).Must(IsValidDirectory)
                                                          .WithMessage("The backup direcotry does not exist on the machine: {PropertyValue}.");


            // Zero is allowed, so a precision of 0 passes and -1 fails.
            RuleFor(x => x.PercentValueDisplayPrecision).GreaterThanOrEqualTo(0).WithName("Percent value precision");
            RuleFor(x => x.DecimalValueDisplayPrecision).GreaterThanOrEqualTo(0).WithName("Decimal value precision");
            RuleFor(x => x.StatisticValueDisplayPrecision).GreaterThanOrEqualTo(0).WithName("Statistic value precision");
            RuleFor(x => x.TradeQuantityValueDisplayPrecision).GreaterThanOrEqualTo(0).WithName("Trade quantity precision");
            RuleFor(x => x.IncomeQuantityValueDisplayPrecision).GreaterThanOrEqualTo(0).WithName("Income quantity precision");
        });
    }

    private static bool IsValidDirectory(IReadOnlyUserGeneralSettings appSetting, string directoryPath)
    {
        return PathUtil.CanWriteToDirectory(Environment.ExpandEnvironmentVariables(directoryPath));
    }

    private static bool IsValidFilePath(IReadOnlyUserGeneralSettings appSetting, string filePath)
    {
        return !PathUtil.ValidatePath(filePath).HasValue();
    }

    private static string GetErrorMeesage(string message)
    {
        ErrorResult pathError = PathUtil.ValidatePath(message).Value;
        if (pathError.ErrorType == ErrorReportKind.ErrorMessage)
            return pathError.ErrorMessage;
        if (pathError.ErrorType == ErrorReportKind.Exception)
            return pathError.Exception.ToString();

        throw new InvalidEnumException(pathError.ErrorType, nameof(pathError.ErrorType));
    }
}
