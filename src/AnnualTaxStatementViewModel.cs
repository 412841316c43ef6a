/*
 * Shows the combined totals of a group of trust distribution records as one annual tax statement,
 * and spreads edits to those totals back across the records. At construction the records are read
 * once from each persistent set and each field total is summed into the values model. Change
 * subscriptions are attached only after that, so setting the initial sums cannot start a
 * redistribution. When a total later changes, SplitValues reassigns that field on every record in
 * proportion to its Quantity * RatePerUnit. Save validates each record before refreshing the
 * session and view, and Cancel only refreshes the view.
 */
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.Presenter.Income;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;
using System.Windows;
using System.Windows.Input;
using PortfolioManager.Util.PropertyChangedLinker;

public sealed class AnnualTaxStatementViewModel : PortfolioViewModelBase<IFrameworkHost>
{
    private readonly IEnumerable<IPersistentObjectSet<TrustDistributionObject>> m_TrustDistributionModel;
    /// <summary>
    /// Built with a deferred Select, so GetUserDefinedViewModel runs only when this sequence is
    /// enumerated, and again on each enumeration.
    /// </summary>
    private readonly IEnumerable<ModelChangeLogger<TrustDistributionObject>> m_TrustDistributionObjectViewModels;
    private readonly IReadOnlyList<TrustDistributionObject> m_TrustDistributionObjects;
    private readonly AnnualTaxStatementValuesModel m_AnnualTaxStatementValuesModel;
    
    /// <summary>
    /// The session passed to the base comes from the first set, so model must hold at least one
    /// set; First throws InvalidOperationException on an empty sequence.
    /// </summary>
    public AnnualTaxStatementViewModel(IFrameworkHost host, UserSession session, IEnumerable<IPersistentObjectSet<TrustDistributionObject>> model) : base(host, session, model.First().GetSession(), false)
    {
        m_TrustDistributionModel = model;
        m_TrustDistributionObjectViewModels = model.Select(GetUserDefinedViewModel);
        // Current() is taken once per set here. This list is the fixed group of records that both
        // the totals and the splits act on.
        m_TrustDistributionObjects = EnumerableExtensions.ToBufferedList(m_TrustDistributionModel.Select(a => a.Current()));
        m_AnnualTaxStatementValuesModel = new AnnualTaxStatementValuesModel();

        SaveCommand = new RelayCommand(() =>
        {
            var isValid = true;
            // The loop does not stop at the first failure. Every record is validated, and the
            // message is shown once for each invalid record, so two bad records produce two
            // dialogs.
            foreach (var trustDistributionObject in  TrustDistributionObjects)
            {
                var validator = new TrustDistributionObjectValidator(trustDistributionObject);
                if (validator.Errors.HasErrors)
                {
                    isValid = false;
                    View.GetDialogService().ShowMessage(@"There is an error in your input. Please correct the highlighted areas and try again.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                }
            }

            // The session and view are refreshed only when every record passed validation.
            // Otherwise nothing is refreshed and the edits stay on screen.
            if (isValid)
            {
                Session.GetSession().Refresh();
                View.Refresh();
            }
        });

        // Cancel itself does not touch the records or the totals model; it relies on View.Refresh
        // alone.
        CancelCommand = new RelayCommand(() =>
        {
            View.Refresh();
        });

        // UpdateValues must run before RegisterEvents. Run the other way, each of the fifteen
        // assignments would fire its handler and rewrite the records from their own sums.
        UpdateValues();
        RegisterEvents();
    }

    public IReadOnlyList<TrustDistributionObject> TrustDistributionObjects => m_TrustDistributionObjects;
    public AnnualTaxStatementValuesModel AnnualTaxStatementValuesModel => m_AnnualTaxStatementValuesModel;
    
    public ICommand SaveCommand { get; }
    public ICommand CancelCommand { get; }

    /// <summary>
    /// Each of the fifteen statement fields is the plain sum of the same field over all records. An
    /// empty record list gives zero for every field.
    /// </summary>
    private void UpdateValues()
    {
        AnnualTaxStatementValuesModel.FrankedAmount = TrustDistributionObjects.Sum(a => a.FrankedAmount);
        AnnualTaxStatementValuesModel.UnfrankedAmount = TrustDistributionObjects.Sum(a => a.UnfrankedAmount);
        AnnualTaxStatementValuesModel.InterestPaymentAmount = TrustDistributionObjects.Sum(a => a.InterestPaymentAmount);
        AnnualTaxStatementValuesModel.TaxDeferredIncome = TrustDistributionObjects.Sum(a => a.TaxDeferredIncome);
        AnnualTaxStatementValuesModel.AmitCostBaseIncrease = TrustDistributionObjects.Sum(a => a.AmitCostBaseIncrease);
        AnnualTaxStatementValuesModel.AmitCostBaseDecrease = TrustDistributionObjects.Sum(a => a.AmitCostBaseDecrease);
        AnnualTaxStatementValuesModel.ForeignSourceIncome = TrustDistributionObjects.Sum(a => a.ForeignSourceIncome);
        AnnualTaxStatementValuesModel.DiscountedCapitalGains = TrustDistributionObjects.Sum(a => a.DiscountedCapitalGains);
        AnnualTaxStatementValuesModel.NonDiscountedCapitalGains = TrustDistributionObjects.Sum(a => a.NonDiscountedCapitalGains);
        AnnualTaxStatementValuesModel.CgtConcession = TrustDistributionObjects.Sum(a => a.CgtConcession);
        AnnualTaxStatementValuesModel.NonAssessable = TrustDistributionObjects.Sum(a => a.NonAssessable);
        AnnualTaxStatementValuesModel.ResidentWithholdingTax = TrustDistributionObjects.Sum(a => a.ResidentWithholdingTax);
        AnnualTaxStatementValuesModel.NonResidentWithholdingTax = TrustDistributionObjects.Sum(a => a.NonResidentWithholdingTax);
        AnnualTaxStatementValuesModel.FrankingCreditAmount = TrustDistributionObjects.Sum(a => a.FrankingCreditAmount);
        AnnualTaxStatementValuesModel.OtherNetFSI = TrustDistributionObjects.Sum(a => a.OtherNetFSI);
    }

    /// <summary>
    /// Each subscription watches one property of the totals model and splits only the record field
    /// of the same name. Adding a field means adding a line to UpdateValues and a matching
    /// subscription here.
    /// </summary>
    private void RegisterEvents()
    {
        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.FrankedAmount, () =>
        {
            SplitValues(a => a.FrankedAmount, (o, s) => o.FrankedAmount = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.UnfrankedAmount, () =>
        {
            SplitValues(a => a.UnfrankedAmount, (o, s) => o.UnfrankedAmount = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.InterestPaymentAmount, () =>
        {
            SplitValues(a => a.InterestPaymentAmount, (o, s) => o.InterestPaymentAmount = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.TaxDeferredIncome, () =>
        {
            SplitValues(a => a.TaxDeferredIncome, (o, s) => o.TaxDeferredIncome = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.AmitCostBaseIncrease, () =>
        {
            SplitValues(a => a.AmitCostBaseIncrease, (o, s) => o.AmitCostBaseIncrease = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.AmitCostBaseDecrease, () =>
        {
            SplitValues(a => a.AmitCostBaseDecrease, (o, s) => o.AmitCostBaseDecrease = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.ForeignSourceIncome, () =>
        {
            SplitValues(a => a.ForeignSourceIncome, (o, s) => o.ForeignSourceIncome = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.DiscountedCapitalGains, () =>
        {
            SplitValues(a => a.DiscountedCapitalGains, (o, s) => o.DiscountedCapitalGains = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.NonDiscountedCapitalGains, () =>
        {
            SplitValues(a => a.NonDiscountedCapitalGains, (o, s) => o.NonDiscountedCapitalGains = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.CgtConcession, () =>
        {
            SplitValues(a => a.CgtConcession, (o, s) => o.CgtConcession = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.NonAssessable, () =>
        {
            SplitValues(a => a.NonAssessable, (o, s) => o.NonAssessable = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.ResidentWithholdingTax, () =>
        {
            SplitValues(a => a.ResidentWithholdingTax, (o, s) => o.ResidentWithholdingTax = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.NonResidentWithholdingTax, () =>
        {
            SplitValues(a => a.NonResidentWithholdingTax, (o, s) => o.NonResidentWithholdingTax = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.FrankingCreditAmount, () =>
        {
            SplitValues(a => a.FrankingCreditAmount, (o, s) => o.FrankingCreditAmount = s);
        });

        GetPropertyChangedLinks().SubscribeLazy(AnnualTaxStatementValuesModel, a => a.OtherNetFSI, () =>
        {
            SplitValues(a => a.OtherNetFSI, (o, s) => o.OtherNetFSI = s);
        });
    }

    /// <summary>
    /// The weight of each record is Quantity * RatePerUnit divided by the sum of those products
    /// over all records. For example, records with weights 100*0.5=50 and 300*0.5=150 give 200, so
    /// ratios of 0.25 and 0.75; a new total of 80 sets them to 20 and 60.
    /// </summary>
    private void SplitValues(Func<AnnualTaxStatementValuesModel, decimal> getFunc, Action<TrustDistributionObject, decimal> setAction)
    {
        var totalBalance = TrustDistributionObjects.Sum(a => a.Quantity * a.RatePerUnit);
        // When the weights sum to zero, the method returns before dividing, which would otherwise
        // throw for decimal. In that case no record changes, even though the total shown in the
        // model has changed.
        if (totalBalance == 0)
            return;

        foreach (var trustDistributionObject in TrustDistributionObjects)
        {
            var ratio = trustDistributionObject.Quantity * trustDistributionObject.RatePerUnit / totalBalance;
            // The product is decimal and is not rounded here. With ratios such as 1/3, the parts
            // can differ from the new total in the last decimal places.
            var total =  getFunc(AnnualTaxStatementValuesModel) * ratio;

            // The setter writes straight into the shared record instance. The next UpdateValues
            // call, if any, would sum these written values.
            setAction(trustDistributionObject, total);
        }
    }

    /// <summary>
    /// Used as the selector for the per-set loggers. It passes the session's user object and the
    /// set to TrustDistributionLoader.CreateQuery.
    /// </summary>
    private ModelChangeLogger<TrustDistributionObject> GetUserDefinedViewModel(IPersistentObjectSet<TrustDistributionObject> model)
    {
        return TrustDistributionLoader.CreateQuery(Session.UserObject, model);
    }
}
