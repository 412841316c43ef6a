/*
 * Builds a single AutoMapper mapper in the static constructor and hands it out through GetMapper.
 * The settings types map onto themselves, so one settings object can be copied onto another. The
 * other maps turn editable or read-only interfaces into data objects. The configuration is checked
 * before the mapper is created, so a map that fails the check makes the type initializer throw on
 * first use.
 */
using AutoMapper;
using PortfolioManager.AppSetting;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;

public static class AutoMapperSetup
{
    private static readonly IMapper Mapper;

    static AutoMapperSetup()
    {
        var Config = new MapperConfiguration(cfg =>
        {
            cfg.CreateMap<UserDataFeedSettings, UserDataFeedSettings>();
            cfg.CreateMap<UserGeneralSettings, UserGeneralSettings>();
            cfg.CreateMap<UserTickerDataSettings, UserTickerDataSettings>();
            cfg.CreateMap<UserPortfolioManagementSettings, UserPortfolioManagementSettings>();
            cfg.CreateMap<UserEvaluationSettings, UserEvaluationSettings>();
            cfg.CreateMap<UserLicenseSettings, UserLicenseSettings>();
            cfg.CreateMap<IMutableStockInfo, StockFundamentals>();
            cfg.CreateMap<IEditableCurrencyPairInfo, CurrencyPairInfoData>();
            cfg.CreateMap<IFuturesInfo, FuturesTickerInfo>();
            // Ignored destination members are left untouched by this map. Without these calls, any
            // of them lacking a matching source member would fail the validity check below.
            cfg.CreateMap<IReadOnlyCustomCsvConfiguration, CsvDataTemplateObject>()
                .ForMember(dest => dest.Name, opt => opt.Ignore())
                .ForMember(dest => dest.Description, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedAt, opt => opt.Ignore())
                .ForMember(dest => dest.UpdatedAt, opt => opt.Ignore())
                .ForMember(dest => dest.Oid, opt => opt.Ignore())
                .ForMember(dest => dest.CsvDataColumnObjects, opt => opt.Ignore())
                .DisableCtorValidation();
        });

        Config.AssertConfigurationIsValid();
        Mapper = Config.CreateMapper();
    }

    public static IMapper GetMapper()
    {
        return Mapper;
    }
}
