/*
 * Builds a fixed catalog of property domains: eleven top-level entries, plus twelve child entries
 * nested under the instrument, position and trade entries, each owning a list of named, typed
 * variables with default values. The constructor creates every entry with a distinct integer id
 * and loads a table of entry/variable pairs into a PropertyDependencyTree. It then copies each
 * parent's variables into its children and finally indexes every tree key by id. Nothing in the
 * class changes the tree or the id index after the constructor returns; the other methods only
 * read them to find entries by id, by domain name or by grid-target and alert enum values, and to
 * read variable defaults by name. One shared instance lives in a static field and is returned by
 * Current, although the public constructor can still build independent catalogs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PortfolioManager.Formula.Parameter;
using DM = PortfolioManager.DatabaseModel;
using CR = PortfolioManager.Core;

/// <summary>
/// The entry fields are assigned once in the constructor and never replaced, so every getter hands
/// out the same object that keys the tree and the id index. An entry taken from a getter can
/// therefore be passed straight to FindValue, GetValueDictionary, GetSiblingEntries and the other
/// lookups.
/// </summary>
public sealed class DomainCatalog
{
	/// <summary>
	/// Created by the static field initializer the first time the type is used, which runs the
	/// whole constructor once. If that constructor throws, for example because two entries share an
	/// id, the runtime reports it as a TypeInitializationException on first use of the class
	/// instead of at the failing step.
	/// </summary>
	private static readonly DomainCatalog s_Current = new DomainCatalog();

	/// <summary>
	/// Top-level entries, one per domain. Each of them has at least one row in the constructor's
	/// table, so each becomes a key of the tree and, through it, of the id index.
	/// </summary>
	private readonly BaseDomainEntry c_AccountProperties;
	private readonly BaseDomainEntry c_TradeGroupProperties;
	/// <summary>
	/// Has its own id and rows, separate from the trade-group entry, even though its rows use the
	/// same name lookups as the trade-group rows.
	/// </summary>
	private readonly BaseDomainEntry c_TradeGroupUnionProperties;
	/// <summary>
	/// The Australian dividend, dividend and trust distribution entries have rows that start with
	/// the same market, ticker and two date name lookups and end with the same three decimal name
	/// lookups, with different variables in between.
	/// </summary>
	private readonly BaseDomainEntry c_AustralianDividendProperties;
	private readonly BaseDomainEntry c_DividendProperties;
	private readonly BaseDomainEntry c_TrustDistributionProperties;
	/// <summary>
	/// Has only two decimal rows, the shortest list of any top-level entry.
	/// </summary>
	private readonly BaseDomainEntry c_AmountProperties;
	/// <summary>
	/// Has nine rows mixing strings, flags, a date, an account id, a decimal and an expense-type
	/// enum whose default is Brokerage.
	/// </summary>
	private readonly BaseDomainEntry c_TradeExpenseProperties;
	/// <summary>
	/// Top-level instrument entry with twenty-three rows; those rows are also the whole variable
	/// list of its shares child.
	/// </summary>
	private readonly BaseDomainEntry c_InstrumentProperties;
	/// <summary>
	/// Children of the instrument entry. Each is constructed with a reference to
	/// c_InstrumentProperties and, after BuildDomainValues, holds its own rows plus the instrument
	/// variables passed to it by AddValues.
	/// </summary>
	private readonly NestedDomainEntry c_InstrumentSharesProperties;
	/// <summary>
	/// Has three rows of its own: a flag and two decimals, repeated with the same name lookups in
	/// the position and trade price children.
	/// </summary>
	private readonly NestedDomainEntry c_InstrumentPriceProperties;
	/// <summary>
	/// Has five rows of its own: the same flag and two decimals as the price child plus two further
	/// decimals.
	/// </summary>
	private readonly NestedDomainEntry c_InstrumentQuantityProperties;
	/// <summary>
	/// Has four rows of its own: the same flag and two decimals as the price child plus one further
	/// decimal.
	/// </summary>
	private readonly NestedDomainEntry c_InstrumentCommissionProperties;
	/// <summary>
	/// Top-level position entry; its sixteen rows are also the full variable list of the position
	/// shares child.
	/// </summary>
	private readonly BaseDomainEntry c_PositionProperties;
	/// <summary>
	/// Has no rows in the table, so it is not a tree key until the constructor adds it explicitly
	/// with the position's variables.
	/// </summary>
	private readonly NestedDomainEntry c_PositionSharesProperties;
	private readonly NestedDomainEntry c_PositionPriceProperties;
	private readonly NestedDomainEntry c_PositionQuantityProperties;
	private readonly NestedDomainEntry c_PositionCommissionProperties;
	/// <summary>
	/// Top-level trade entry with forty-five rows, including two account-id variables with
	/// different names where the instrument and position entries have one.
	/// </summary>
	private readonly BaseDomainEntry c_TradeProperties;
	/// <summary>
	/// Unlike the instrument and position shares children, this child has one row of its own, so
	/// BuildDomainValues already finds it as a key and merges the trade's variables into it; it
	/// needs no extra step in the constructor.
	/// </summary>
	private readonly NestedDomainEntry c_TradeSharesProperties;
	private readonly NestedDomainEntry c_TradePriceProperties;
	private readonly NestedDomainEntry c_TradeQuantityProperties;
	private readonly NestedDomainEntry c_TradeCommissionProperties;
	/// <summary>
	/// Maps every entry to its variables. Filled only in the constructor and exposed read-only
	/// through GetDomainValues.
	/// </summary>
	private readonly PropertyDependencyTree<DomainEntryBase, DomainEntryVariable> m_DomainValues;
	/// <summary>
	/// Maps each entry's integer Key to the entry, built from the tree's keys after all additions;
	/// TryGetEntry and IsDomainOf resolve ids through it.
	/// </summary>
	private readonly ReadOnlyDictionary<int, DomainEntryBase> m_DomainsById;

	/// <summary>
	/// Runs in a fixed order that later steps depend on: create entries with parents before their
	/// children, list the entry/variable rows, build the tree, add the two children that have no
	/// rows, and only then index the keys by id.
	/// </summary>
	public DomainCatalog()
	{
		// The first argument becomes the entry's Key and the id index key. BuildDomainsById uses
		// ToDictionary, which throws ArgumentException on a duplicate key, so every id here must
		// be unique. Ids 1 through 23 are each used once, so a new entry would take 24.
		this.c_AccountProperties = new BaseDomainEntry(1, ResourceStrings.Lookup(-467427368));
		this.c_TradeGroupProperties = new BaseDomainEntry(2, ResourceStrings.Lookup(-467433133));
		this.c_AustralianDividendProperties = new BaseDomainEntry(3, ResourceStrings.Lookup(-467427482));
		// Ids do not follow creation order: this entry takes 23 while the trust distribution entry
		// created after it takes 4. Nothing in the class depends on the order of ids, only on
		// their uniqueness.
		this.c_DividendProperties = new BaseDomainEntry(23, ResourceStrings.Lookup(-467431019));
		this.c_TrustDistributionProperties = new BaseDomainEntry(4, ResourceStrings.Lookup(-467433201));
		this.c_AmountProperties = new BaseDomainEntry(5, ResourceStrings.Lookup(-467430520));
		this.c_TradeExpenseProperties = new BaseDomainEntry(6, ResourceStrings.Lookup(-467430703));
		// Must be assigned before the four lines that follow, because each of them reads this
		// field as the parent of a new child.
		this.c_InstrumentProperties = new BaseDomainEntry(7, ResourceStrings.Lookup(-467431107));
		// A child receives its parent object at construction and later gives it back through
		// GetParentEntry. The parent field must already be assigned: readonly reference fields
		// start as null, so creating a child before its parent would pass null as the parent that
		// BuildDomainValues and TryGetEntry later read.
		this.c_InstrumentSharesProperties = new NestedDomainEntry(8, this.c_InstrumentProperties, ResourceStrings.Lookup(-467431487));
		this.c_InstrumentPriceProperties = new NestedDomainEntry(9, this.c_InstrumentProperties, ResourceStrings.Lookup(-467529500));
		this.c_InstrumentQuantityProperties = new NestedDomainEntry(10, this.c_InstrumentProperties, ResourceStrings.Lookup(-467431435));
		this.c_InstrumentCommissionProperties = new NestedDomainEntry(11, this.c_InstrumentProperties, ResourceStrings.Lookup(-467431534));
		// Position entry followed by its four children, in the same parent-first order as the
		// instrument block.
		this.c_PositionProperties = new BaseDomainEntry(12, ResourceStrings.Lookup(-467427572));
		// The four position children reuse the same qualifier lookups as the four instrument
		// children, and the trade children do too, so a qualifier alone does not tell which parent
		// a child belongs to. GetChildNames first filters on the domain name, so it returns
		// qualifiers only for children matching the given domain.
		this.c_PositionSharesProperties = new NestedDomainEntry(13, this.c_PositionProperties, ResourceStrings.Lookup(-467431487));
		this.c_PositionPriceProperties = new NestedDomainEntry(14, this.c_PositionProperties, ResourceStrings.Lookup(-467529500));
		this.c_PositionQuantityProperties = new NestedDomainEntry(15, this.c_PositionProperties, ResourceStrings.Lookup(-467431435));
		this.c_PositionCommissionProperties = new NestedDomainEntry(16, this.c_PositionProperties, ResourceStrings.Lookup(-467431534));
		// Trade entry and its four children, again parent first so each child receives an assigned
		// parent.
		this.c_TradeProperties = new BaseDomainEntry(17, ResourceStrings.Lookup(-467529589));
		this.c_TradeSharesProperties = new NestedDomainEntry(18, this.c_TradeProperties, ResourceStrings.Lookup(-467431487));
		this.c_TradePriceProperties = new NestedDomainEntry(19, this.c_TradeProperties, ResourceStrings.Lookup(-467529500));
		this.c_TradeQuantityProperties = new NestedDomainEntry(20, this.c_TradeProperties, ResourceStrings.Lookup(-467431435));
		this.c_TradeCommissionProperties = new NestedDomainEntry(21, this.c_TradeProperties, ResourceStrings.Lookup(-467431534));
		// Created last but given id 22; it has no children, and its rows are listed at the end of
		// the table.
		this.c_TradeGroupUnionProperties = new BaseDomainEntry(22, ResourceStrings.Lookup(-467529593));

		// Each row pairs an entry with a NamedValue<T> whose name comes from
		// ResourceStrings.Lookup and whose second argument is the variable's default: 0 or 0m,
		// false, string.Empty, DateTime.MinValue, a zero-length array, a fixed enum member, or the
		// object from SingletonHolder.GetInstance() cast to the id or ticker type. Rows for one
		// entry are grouped, and AddValue receives them in the written order. The same lookup
		// gives the same name in several domains, which does not clash because FindValue and
		// GetValueDictionary work on one domain at a time. Child rows list only what the child
		// adds; parent variables are merged later.
		Tuple<DomainEntryBase, DomainEntryVariable>[] entries = new Tuple<DomainEntryBase, DomainEntryVariable>[]
		{
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DM::InstrumentType>(ResourceStrings.Lookup(-467431876), DM::InstrumentType.Share)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DM::TradeTransactionType>(ResourceStrings.Lookup(-467529553), DM::TradeTransactionType.Buy)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DM::PositionType>(ResourceStrings.Lookup(-467520794), DM::PositionType.Long)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<CR::TypeSafeObjectID<DM::AccountObject>>(ResourceStrings.Lookup(-467529643), (CR::TypeSafeObjectID<DM::AccountObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<CR::TypeSafeObjectID<DM::TradeGroupObject>[]>(ResourceStrings.Lookup(-467529627), new CR::TypeSafeObjectID<DM::TradeGroupObject>[0])),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529720), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529712), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529689), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529268), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529233), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529331), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425657), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<string>(ResourceStrings.Lookup(-467425632), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<string>(ResourceStrings.Lookup(-467425719), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467423990), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425653), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415430), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521074), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521068), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521147), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521110), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentPriceProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentPriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentPriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentQuantityProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519275), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519291), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentCommissionProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_InstrumentCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467518194), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<DM::InstrumentType>(ResourceStrings.Lookup(-467431876), DM::InstrumentType.Share)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<DM::PositionType>(ResourceStrings.Lookup(-467520794), DM::PositionType.Long)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<CR::TypeSafeObjectID<DM::AccountObject>>(ResourceStrings.Lookup(-467529643), (CR::TypeSafeObjectID<DM::AccountObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<CR::TypeSafeObjectID<DM::TradeGroupObject>[]>(ResourceStrings.Lookup(-467529627), new CR::TypeSafeObjectID<DM::TradeGroupObject>[0])),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425657), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<string>(ResourceStrings.Lookup(-467425632), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<string>(ResourceStrings.Lookup(-467425719), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467423990), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425653), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415430), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521074), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521068), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521147), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521110), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionPriceProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionPriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionPriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionQuantityProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519275), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519291), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionCommissionProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_PositionCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467518194), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AmountProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425690), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AmountProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467425675), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<string>(ResourceStrings.Lookup(-467430428), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<DM::TradeExpenseType>(ResourceStrings.Lookup(-467520326), DM::TradeExpenseType.Brokerage)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467520407), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467415828), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467520510), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<CR::TypeSafeObjectID<DM::AccountObject>>(ResourceStrings.Lookup(-467529643), (CR::TypeSafeObjectID<DM::AccountObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518595), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<string>(ResourceStrings.Lookup(-467529402), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeExpenseProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467416675), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DM::InstrumentType>(ResourceStrings.Lookup(-467431876), DM::InstrumentType.Share)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DM::PositionType>(ResourceStrings.Lookup(-467520794), DM::PositionType.Long)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<CR::TypeSafeObjectID<DM::AccountObject>>(ResourceStrings.Lookup(-467529387), (CR::TypeSafeObjectID<DM::AccountObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<CR::TypeSafeObjectID<DM::AccountObject>>(ResourceStrings.Lookup(-467529346), (CR::TypeSafeObjectID<DM::AccountObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<CR::TypeSafeObjectID<DM::TradeGroupObject>[]>(ResourceStrings.Lookup(-467529627), new CR::TypeSafeObjectID<DM::TradeGroupObject>[0])),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415430), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467529472), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529443), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<string>(ResourceStrings.Lookup(-467529411), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<string>(ResourceStrings.Lookup(-467527975), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467527963), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528053), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528038), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528017), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<string>(ResourceStrings.Lookup(-467528116), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<string>(ResourceStrings.Lookup(-467528087), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528182), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528167), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528151), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527734), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527702), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527690), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527783), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527749), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527848), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527835), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<int>(ResourceStrings.Lookup(-467527923), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527908), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527901), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467527881), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528485), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528465), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528568), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528551), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528540), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528628), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521074), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521068), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528606), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521026), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<DM::InitialStopLossOrTargetType>(ResourceStrings.Lookup(-467521147), DM::InitialStopLossOrTargetType.None)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467521110), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528695), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeSharesProperties, new NamedValue<DM::OpenShareTradeTransactionType>(ResourceStrings.Lookup(-467520830), DM::OpenShareTradeTransactionType.Trade)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradePriceProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradePriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradePriceProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeQuantityProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519275), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeQuantityProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467519291), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeCommissionProperties, new NamedValue<bool>(ResourceStrings.Lookup(-467518184), false)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529297), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529282), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeCommissionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467518194), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517818), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517803), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415430), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467517763), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415435), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528673), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415494), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522786), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522990), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522994), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528672), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528246), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AustralianDividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528238), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517818), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517803), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467415430), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467517763), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467418767), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467418879), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467418857), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528672), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528246), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_DividendProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528238), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<CR::TypeSafeObjectID<DM::MarketObject>>(ResourceStrings.Lookup(-467529654), (CR::TypeSafeObjectID<DM::MarketObject>)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<CR::TickerKey>(ResourceStrings.Lookup(-467529659), (CR::TickerKey)SingletonHolder.GetInstance())),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517818), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467517803), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522994), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522990), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522972), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467523072), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467523032), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467523017), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522606), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522568), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522683), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522651), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522743), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522723), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522690), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522786), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467522779), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528672), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528246), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TrustDistributionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528238), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AccountProperties, new NamedValue<string>(ResourceStrings.Lookup(-467430428), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AccountProperties, new NamedValue<string>(ResourceStrings.Lookup(-467529402), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AccountProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528198), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_AccountProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467528318), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<string>(ResourceStrings.Lookup(-467430428), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<string>(ResourceStrings.Lookup(-467417051), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<string>(ResourceStrings.Lookup(-467529402), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528292), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528281), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528376), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528368), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528326), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528440), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528425), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531064), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531052), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531122), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531114), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531084), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531170), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531143), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531242), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531210), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530772), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530872), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530846), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530936), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530900), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531006), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530966), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530957), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531568), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531529), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531605), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531698), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531671), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531762), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531732), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531315), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531286), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531384), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531348), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531455), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531419), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531505), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531473), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531459), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530023), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530007), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529993), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530094), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530054), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530152), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530130), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530230), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530210), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530184), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529765), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529744), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529831), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529796), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529893), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529860), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529966), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530546), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530517), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530622), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530582), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530680), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530660), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530626), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530723), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530293), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530270), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530364), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530331), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530407), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530380), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530452), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533113), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533083), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533156), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533136), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533225), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467533199), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467533291), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467532852), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<int>(ResourceStrings.Lookup(-467532830), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532921), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532881), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532874), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532964), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532955), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533052), 0m)),

			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<string>(ResourceStrings.Lookup(-467430428), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<string>(ResourceStrings.Lookup(-467417051), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<string>(ResourceStrings.Lookup(-467529402), string.Empty)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528292), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528281), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528376), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<DateTime>(ResourceStrings.Lookup(-467528368), DateTime.MinValue)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528326), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528440), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467528425), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531064), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531052), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531122), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467531114), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531084), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531170), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531143), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531242), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531210), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530772), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530872), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530846), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530936), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530900), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531006), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530966), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530957), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531568), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531529), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531605), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531698), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531671), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531762), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531732), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531315), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531286), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531384), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531348), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531455), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531419), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531505), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531473), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467531459), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530023), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530007), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529993), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530094), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530054), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530152), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530130), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530230), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530210), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530184), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529765), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529744), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529831), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529796), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529893), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529860), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467529966), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530546), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530517), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530622), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530582), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530680), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530660), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530626), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530723), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530293), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530270), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530364), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530331), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530407), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530380), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467530452), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533113), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533083), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533156), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533136), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533225), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467533199), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467533291), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467532852), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<int>(ResourceStrings.Lookup(-467532830), 0)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532921), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532881), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532874), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532964), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467532955), 0m)),
			new Tuple<DomainEntryBase, DomainEntryVariable>(this.c_TradeGroupUnionProperties, new NamedValue<decimal>(ResourceStrings.Lookup(-467533052), 0m))
		};

		// BuildDomainValues adds each row, then passes its parent's variables to AddValues for
		// every child already present as a key. For example, the trade price child ends up with
		// its own three rows plus the trade's forty-five. The instrument and position shares
		// children are not keys at that point, so that pass skips them.
		this.m_DomainValues = BuildDomainValues(entries);
		// The instrument and position shares children have no rows of their own, so they are
		// added here with only the variables inherited from their parents.
		this.m_DomainValues.AddValues(this.c_InstrumentSharesProperties, this.m_DomainValues[this.c_InstrumentProperties]);
		// Must follow BuildDomainValues, because it reads the parent's list back from the tree.
		// The position's sixteen variables, like the instrument's twenty-three just above, become
		// the child's whole list.
		this.m_DomainValues.AddValues(this.c_PositionSharesProperties, this.m_DomainValues[this.c_PositionProperties]);
		// Has to run last: the index is built from tree.Keys as they stand now, so an entry added
		// to the tree after this call would have no id mapping, and TryGetEntry and IsDomainOf
		// could not resolve it. In this position, the two shares children added above get ids 8
		// and 13 in the index.
		this.m_DomainsById = BuildDomainsById(this.m_DomainValues);
	}

	/// <summary>
	/// Returns the instance built by the static initializer, so every call yields the same object.
	/// By contrast, new DomainCatalog() builds a separate set of entry objects, distinct from this
	/// one's.
	/// </summary>
	public static DomainCatalog Current()
	{
		return s_Current;
	}

	/// <summary>
	/// This and the getters below return the stored field with no work or allocation, so repeated
	/// calls give the same reference.
	/// </summary>
	public BaseDomainEntry GetAccountEntry()
	{
		return this.c_AccountProperties;
	}

	public BaseDomainEntry GetTradeGroupEntry()
	{
		return this.c_TradeGroupProperties;
	}

	/// <summary>
	/// Returns the union entry, not the trade-group entry, although both carry variables with the
	/// same names.
	/// </summary>
	public BaseDomainEntry GetTradeGroupUnionEntry()
	{
		return this.c_TradeGroupUnionProperties;
	}

	public BaseDomainEntry GetAustralianDividendEntry()
	{
		return this.c_AustralianDividendProperties;
	}

	public BaseDomainEntry GetDividendEntry()
	{
		return this.c_DividendProperties;
	}

	public BaseDomainEntry GetTrustDistributionEntry()
	{
		return this.c_TrustDistributionProperties;
	}

	public BaseDomainEntry GetAmountEntry()
	{
		return this.c_AmountProperties;
	}

	public BaseDomainEntry GetTradeExpenseEntry()
	{
		return this.c_TradeExpenseProperties;
	}

	/// <summary>
	/// Same object that GetDefaultInstrumentEntry returns.
	/// </summary>
	public BaseDomainEntry GetInstrumentEntry()
	{
		return this.c_InstrumentProperties;
	}

	/// <summary>
	/// Returns the instrument's shares child specifically. The four unprefixed child getters here
	/// all return instrument children, while position and trade children have their own prefixed
	/// getters.
	/// </summary>
	public NestedDomainEntry GetSharesChildEntry()
	{
		return this.c_InstrumentSharesProperties;
	}

	/// <summary>
	/// Instrument price child, whose list holds its three own rows plus the instrument's
	/// twenty-three variables.
	/// </summary>
	public NestedDomainEntry GetPriceChildEntry()
	{
		return this.c_InstrumentPriceProperties;
	}

	/// <summary>
	/// Instrument quantity child, whose list holds its five own rows plus the instrument's
	/// variables.
	/// </summary>
	public NestedDomainEntry GetQuantityChildEntry()
	{
		return this.c_InstrumentQuantityProperties;
	}

	/// <summary>
	/// Instrument commission child, whose list holds its four own rows plus the instrument's
	/// variables.
	/// </summary>
	public NestedDomainEntry GetCommissionChildEntry()
	{
		return this.c_InstrumentCommissionProperties;
	}

	public BaseDomainEntry GetPositionEntry()
	{
		return this.c_PositionProperties;
	}

	/// <summary>
	/// Its variable list is exactly the position's, since it has no rows of its own and receives
	/// only what the constructor copies from the position entry.
	/// </summary>
	public NestedDomainEntry GetPositionSharesEntry()
	{
		return this.c_PositionSharesProperties;
	}

	/// <summary>
	/// Position price child, with the same three own rows as the instrument price child but merged
	/// with the position's sixteen variables instead.
	/// </summary>
	public NestedDomainEntry GetPositionPriceEntry()
	{
		return this.c_PositionPriceProperties;
	}

	public NestedDomainEntry GetPositionQuantityEntry()
	{
		return this.c_PositionQuantityProperties;
	}

	public NestedDomainEntry GetPositionCommissionEntry()
	{
		return this.c_PositionCommissionProperties;
	}

	public BaseDomainEntry GetTradeEntry()
	{
		return this.c_TradeProperties;
	}

	/// <summary>
	/// Its list holds its single own row, an open-share transaction type defaulting to Trade, plus
	/// the trade's forty-five variables merged by BuildDomainValues.
	/// </summary>
	public NestedDomainEntry GetTradeSharesEntry()
	{
		return this.c_TradeSharesProperties;
	}

	/// <summary>
	/// Trade price child, with three own rows plus the trade's variables; TryGetEntry maps its id
	/// 19 back to the trade entry.
	/// </summary>
	public NestedDomainEntry GetTradePriceEntry()
	{
		return this.c_TradePriceProperties;
	}

	public NestedDomainEntry GetTradeQuantityEntry()
	{
		return this.c_TradeQuantityProperties;
	}

	public NestedDomainEntry GetTradeCommissionEntry()
	{
		return this.c_TradeCommissionProperties;
	}

	/// <summary>
	/// Returns the tree itself, typed as a read-only dictionary, not a copy. The other lookups
	/// index it with an entry object without checking for it first, so the entry passed in should
	/// be one of this catalog's own entries.
	/// </summary>
	public IReadOnlyDictionary<DomainEntryBase, IReadOnlyCollection<DomainEntryVariable>> GetDomainValues()
	{
		return this.m_DomainValues;
	}

	/// <summary>
	/// Returns the wrapper built once in the constructor. Callers share it, and it has one key per
	/// tree key at the time it was built: 23 in all.
	/// </summary>
	public ReadOnlyDictionary<int, DomainEntryBase> GetDomainsById()
	{
		return this.m_DomainsById;
	}

	/// <summary>
	/// Fills the tree in two passes. The first adds every row in table order, so only entries that
	/// appear in at least one row are keys when the second pass looks for children. The second pass
	/// finds each key that is a NestedDomainEntry and passes its parent's collection to AddValues.
	/// A child with no rows is not a key, so the second pass cannot reach it; the constructor
	/// handles those children itself.
	/// </summary>
	private static PropertyDependencyTree<DomainEntryBase, DomainEntryVariable> BuildDomainValues(Tuple<DomainEntryBase, DomainEntryVariable>[] entries)
	{
		PropertyDependencyTree<DomainEntryBase, DomainEntryVariable> tree = new PropertyDependencyTree<DomainEntryBase, DomainEntryVariable>();

		foreach (Tuple<DomainEntryBase, DomainEntryVariable> entry in entries)
		{
			// Item1 is the owning entry and Item2 the variable with its default.
			tree.AddValue(entry.Item1, entry.Item2);
		}

		// Only children that are keys are visited, and each finds its parent through
		// GetParentEntry. Example: the instrument quantity child, id 10, has five rows of its own
		// and here receives the instrument's twenty-three.
		foreach (NestedDomainEntry nested in tree.Keys.OfType<NestedDomainEntry>())
		{
			// Uses the tree indexer with no presence check, so the parent is expected to be a key
			// already; every parent in this catalog has rows of its own and meets that.
			IReadOnlyCollection<DomainEntryVariable> parentValues = tree[nested.GetParentEntry()];
			// AddValues receives the parent's collection as it stands after the first pass, so
			// only the parent's own rows are passed on.
			tree.AddValues(nested, parentValues);
		}

		return tree;
	}

	/// <summary>
	/// Builds a dictionary from each tree key's integer Key to the entry and wraps it read-only.
	/// ToDictionary throws ArgumentException on a repeated id, which here would abort the
	/// constructor; with the current table there are 23 keys, with ids 1 through 23.
	/// </summary>
	private static ReadOnlyDictionary<int, DomainEntryBase> BuildDomainsById(PropertyDependencyTree<DomainEntryBase, DomainEntryVariable> tree)
	{
		return new ReadOnlyDictionary<int, DomainEntryBase>(
			tree.Keys.ToDictionary(entry => entry.Key));
	}

	/// <summary>
	/// Resolves an id to its top-level entry: a child's id yields its parent, and a top-level id
	/// yields the entry itself. For example, id 14, the position price child, gives the position
	/// entry, and id 23 gives the dividend entry. An id not in the index, such as 0 or 24, leaves
	/// entry null and returns false instead of throwing.
	/// </summary>
	public bool TryGetEntry(int id, out BaseDomainEntry entry)
	{
		DomainEntryBase value;
		// Reads through GetDomainsById, which returns the same index field, so the result agrees
		// with what callers of that method see.
		if (this.GetDomainsById().TryGetValue(id, out value))
		{
			// The as operator yields null for any entry that is not a child, which selects the
			// else branch below.
			NestedDomainEntry nested = value as NestedDomainEntry;

			// A child id never returns the child itself; callers always receive the owning entry.
			// The cast in the else branch assumes every non-child key is a BaseDomainEntry, which
			// holds for all 23 keys built in the constructor.
			if (nested != null)
				entry = nested.GetParentEntry();
			else
				entry = (BaseDomainEntry)value;

			return true;
		}

		// C# requires an out parameter to be assigned on every return path, so the miss path sets
		// null before returning false.
		entry = null;

		return false;
	}

	/// <summary>
	/// Collects the tree keys that are BaseDomainEntry instances into a new list on each call,
	/// skipping keys of other types. All eleven top-level entries have rows, so each is a key and
	/// appears here, in the tree's enumeration order.
	/// </summary>
	public ResultList<BaseDomainEntry> GetTopLevelEntries()
	{
		ResultList<BaseDomainEntry> result = new ResultList<BaseDomainEntry>();

		foreach (KeyValuePair<DomainEntryBase, IReadOnlyCollection<DomainEntryVariable>> item in this.GetDomainValues())
		{
			// The type test here and the cast below together keep only keys that are
			// BaseDomainEntry.
			if (!(item.Key is BaseDomainEntry))
				continue;

			BaseDomainEntry key = (BaseDomainEntry)item.Key;
			result.Add(key);
		}

		return result;
	}

	/// <summary>
	/// Returns every tree key whose DomainName equals the given entry's, compared as strings rather
	/// than by reference. The given entry need not be a key itself; if it is, it appears in its own
	/// result. The list is new on each call and empty when no key shares the name.
	/// </summary>
	public IReadOnlyList<DomainEntryBase> GetSiblingEntries(DomainEntryBase item)
	{
		ResultList<DomainEntryBase> result = new ResultList<DomainEntryBase>();

		foreach (KeyValuePair<DomainEntryBase, IReadOnlyCollection<DomainEntryVariable>> it in this.GetDomainValues())
		{
			// Keys with a different domain name are skipped, so the result order is the tree's
			// enumeration order restricted to matches.
			if (it.Key.DomainName != item.DomainName)
				continue;

			result.Add(it.Key);
		}

		return result;
	}

	/// <summary>
	/// Scans the domain's variables in the collection's order and returns the boxed value of the
	/// first one whose name matches, so later variables with the same name are never reached. The
	/// != test is C#'s ordinal, case-sensitive string equality. If nothing matches, the result is
	/// the shared object from OptionFactory rather than an exception.
	/// </summary>
	public Optional<object> FindValue(DomainEntryBase domain, string name)
	{
		// Indexes the tree directly with the given entry, with no check that it is a key.
		foreach (DomainEntryVariable item in this.GetDomainValues()[domain])
		{
			if (item.Name != name)
				continue;

			// The boxed value goes through ToOptional with T as object, so the wrapper holds the
			// boxed reference.
			return ToOptional<object>(item.BoxedValue);
		}

		return (Optional<object>)OptionFactory.GetSharedInstance();
	}

	/// <summary>
	/// The return compiles only because Optional&lt;T&gt; declares an implicit conversion from T,
	/// so this wraps the value through that operator. FindValue uses it with T as object to wrap a
	/// variable's boxed value.
	/// </summary>
	private static Optional<T> ToOptional<T>(T value)
	{
		return value;
	}

	/// <summary>
	/// Copies the domain's variables into a new name-to-value dictionary on each call. Assigning
	/// through the indexer overwrites, so if two variables share a name, the one enumerated last
	/// wins, the opposite of FindValue, which keeps the first. Adding or replacing entries in the
	/// returned dictionary does not change the tree.
	/// </summary>
	public IReadOnlyDictionary<string, object> GetValueDictionary(DomainEntryBase domain)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();

		foreach (DomainEntryVariable item in this.GetDomainValues()[domain])
		{
			// The indexer setter adds a missing name and replaces an existing one, so a repeated
			// name never throws here as Add would.
			result[item.Name] = item.BoxedValue;
		}

		return result;
	}

	/// <summary>
	/// Compares two entries by DomainName using string equality. The first argument may be null, in
	/// which case its side becomes null and the result is true only when b's DomainName is also
	/// null. b is dereferenced directly, so it has to be non-null.
	/// </summary>
	public static bool IsSameDomain(DomainEntryBase a, DomainEntryBase b)
	{
		return a?.DomainName == b.DomainName;
	}

	/// <summary>
	/// Looks up the id and compares its entry's domain name with a's through IsSameDomain. For
	/// example, IsDomainOf(GetPositionEntry(), 14) compares the position entry with the position
	/// price child. An id missing from the index throws InvalidOperationException, unlike
	/// TryGetEntry, which reports a miss with false.
	/// </summary>
	public bool IsDomainOf(DomainEntryBase a, int b)
	{
		DomainEntryBase value;
		if (this.GetDomainsById().TryGetValue(b, out value))
		{
			// The child entry found for the id is compared as it is, not replaced by its parent as
			// TryGetEntry does.
			return DomainCatalog.IsSameDomain(a, value);
		}
		else
		{
			throw new InvalidOperationException(ResourceStrings.Lookup(-467417297));
		}
	}

	/// <summary>
	/// Returns the qualifier of every child key whose DomainName equals the given entry's, as a new
	/// list in the tree's enumeration order. Keys that are not NestedDomainEntry are skipped, so
	/// top-level entries contribute nothing, and a domain with no matching children gives an empty
	/// list.
	/// </summary>
	public IReadOnlyList<string> GetChildNames(BaseDomainEntry domain)
	{
		ResultList<string> result = new ResultList<string>();

		foreach (KeyValuePair<DomainEntryBase, IReadOnlyCollection<DomainEntryVariable>> item in this.GetDomainValues())
		{
			// The as operator yields null for keys that are not children, which the next check
			// skips.
			NestedDomainEntry key = item.Key as NestedDomainEntry;
			if (key == null)
				continue;

			if (key.DomainName == domain.DomainName)
			{
				// Only the qualifier string is added, not the child entry. Since children of
				// different parents share qualifier lookups, the domain-name test above decides
				// which children contribute.
				result.Add(key.GetQualifier());
			}
		}

		return result;
	}

	/// <summary>
	/// Maps the five supported grid targets to their top-level entries through the getters, so the
	/// same objects that key the tree are returned. Any other value, including a number not defined
	/// in the enum, reaches the default branch and throws InvalidEnumException carrying the value.
	/// </summary>
	public BaseDomainEntry GetEntryForGridTarget(DM::CustomGridTargetType gridTarget)
	{
		switch (gridTarget)
		{
			case DM::CustomGridTargetType.Trade:
				return this.GetTradeEntry();

			case DM::CustomGridTargetType.AustralianDividend:
				return this.GetAustralianDividendEntry();

			case DM::CustomGridTargetType.Dividend:
				return this.GetDividendEntry();

			case DM::CustomGridTargetType.TrustDistribution:
				return this.GetTrustDistributionEntry();

			case DM::CustomGridTargetType.TradeExpense:
				return this.GetTradeExpenseEntry();

			default:
				// The offending value is passed to the exception together with the looked-up
				// message.
				throw new InvalidEnumException(gridTarget, ResourceStrings.Lookup(-467533010));
		}
	}

	/// <summary>
	/// Maps the four supported alert types to top-level entries in the same way; trade-group-union
	/// alerts get their own entry rather than the trade-group one. Any other value throws
	/// InvalidEnumException carrying the value.
	/// </summary>
	public BaseDomainEntry GetEntryForAlertType(DM::AlertType alertType)
	{
		switch (alertType)
		{
			case DM::AlertType.Trade:
				return this.GetTradeEntry();

			case DM::AlertType.TradeGroup:
				return this.GetTradeGroupEntry();

			case DM::AlertType.TradeGroupUnion:
				return this.GetTradeGroupUnionEntry();

			case DM::AlertType.Account:
				return this.GetAccountEntry();

			default:
				throw new InvalidEnumException(alertType, ResourceStrings.Lookup(-467533615));
		}
	}

	/// <summary>
	/// The three default getters delegate to the plain getters, so each returns the same object as
	/// GetInstrumentEntry, GetAmountEntry or GetPositionEntry.
	/// </summary>
	public BaseDomainEntry GetDefaultInstrumentEntry()
	{
		return this.GetInstrumentEntry();
	}

	public BaseDomainEntry GetDefaultAmountEntry()
	{
		// Returns the amount entry, whose list holds only its two decimal variables.
		return this.GetAmountEntry();
	}

	public BaseDomainEntry GetDefaultPositionEntry()
	{
		// Returns the position entry itself, not its shares child, even though both carry the same
		// sixteen variables.
		return this.GetPositionEntry();
	}
}
