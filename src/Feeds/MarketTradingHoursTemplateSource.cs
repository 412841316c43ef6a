using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The user session's market trading-hours templates: the templates not marked for deletion,
/// reloaded on ReloadMarketTradingHoursTemplates, with the change loggers of the template windows
/// and the deletion marking the templates manager uses (a marked template is deleted at the next
/// start).
/// </summary>
public sealed class MarketTradingHoursTemplateSource : DataSourceBase
{
	private readonly DeferredValue<IObjectCollection<MarketTradingHoursTemplateObject>> _templates;

	public MarketTradingHoursTemplateSource(IDataSession session, bool noTracking) : base(session, noTracking)
	{
		_templates = new DeferredValue<IObjectCollection<MarketTradingHoursTemplateObject>>(() =>
		{
			var collection = session.GetCollection<MarketTradingHoursTemplateObject>(uow => new XPQuery<MarketTradingHoursTemplateObject>(uow).TransformExpression(p => p.MarkedForDeletionRecord == null));
			collection.RegisterCollection(typeof(MarketTradingHoursTemplateObject), new ObjectFactory<MarketTradingHoursTemplateObject>((uow, args) => new MarketTradingHoursTemplateObject(uow)));
			collection.Sort(nameof(MarketTradingHoursTemplateObject.Name), ListSortDirection.Ascending);
			WatchCollection(collection, new[] { Views.MessageType.ReloadMarketTradingHoursTemplates });
			return collection;
		});

		SubscribeReload(Views.MessageType.ReloadMarketTradingHoursTemplates);
	}

	public IObjectCollection<MarketTradingHoursTemplateObject> GetTemplates() => _templates.Value;

	public IObjectSet<MarketTradingHoursTemplateObject> CreateTemplateList() => GetDataSession().CreateQuery<MarketTradingHoursTemplateObject>(GetTemplates());

	public IModelSource<MarketTradingHoursTemplateObject, MarketTradingHoursTemplateObject> CreateTemplateLookup(MarketTradingHoursTemplateObject template)
		=> GetDataSession().GetChildSource<MarketTradingHoursTemplateObject, MarketTradingHoursTemplateObject>(GetTemplates(), template);

	public static ModelChangeLogger<MarketTradingHoursTemplateObject> CreateTemplate(UserObject user, IObjectEvents<MarketTradingHoursTemplateObject> events)
	{
		return new ModelChangeLogger<MarketTradingHoursTemplateObject>(user, true, "MarketTradingHoursTemplates", events);
	}

	/// <summary>
	/// Also logs the changes of the template's periods.
	/// </summary>
	public static ModelChangeLogger<MarketTradingHoursTemplateObject> CreateTemplateWithPeriods(UserObject user, IObjectEvents<MarketTradingHoursTemplateObject> events, MarketTradingHoursTemplateObject template, IObjectCollection<MarketTradingHoursPeriodObject> periods)
	{
		var logger = CreateTemplate(user, events);
		logger.AddAssociation<MarketTradingHoursPeriodObject>(template, nameof(MarketTradingHoursTemplateObject.MarketTradingHoursPeriodObjects), nameof(MarketTradingHoursPeriodObject.MarketTradingHoursTemplateObject), periods);
		return logger;
	}

	/// <summary>
	/// Templates of that name not marked for deletion, oldest first; the validator checks a new
	/// name against them.
	/// </summary>
	public static IEnumerable<MarketTradingHoursTemplateObject> QueryTemplatesByName(UnitOfWork unitOfWork, bool inTransaction, string name)
	{
		return new XPQuery<MarketTradingHoursTemplateObject>(unitOfWork, inTransaction)
			.Where(template => template.Name == name && template.MarkedForDeletionRecord == null)
			.OrderBy(template => template.CreatedAt);
	}

	/// <summary>
	/// The mark holds the template's own Oid, so marked templates never clash on the unique name
	/// index; clearing it brings the template back.
	/// </summary>
	public static void SetMarkedForDeletion(MarketTradingHoursTemplateObject template, bool markedForDeletion)
	{
		template.MarkedForDeletionRecord = markedForDeletion ? template.Oid : (long?)null;
	}

	public static void DeleteMarkedTemplates()
	{
		using (var unitOfWork = new UnitOfWork())
		{
			var marked = new XPQuery<MarketTradingHoursTemplateObject>(unitOfWork).Where(p => p.MarkedForDeletionRecord != null).ToList();
			unitOfWork.Delete(marked);
			unitOfWork.CommitChanges();
		}
	}
}
