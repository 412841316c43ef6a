/*
 * Holds the user's portfolio-management choices as an XML-serializable object: how closing trades
 * are assigned to open positions, and whether the tax-deferred part of a distribution lowers cost
 * base. Each setter passes its backing field and an expression naming the property to the base
 * class's SetProperty. Copy uses AutoMapper to map this instance onto a new one of the same type,
 * so the caller gets an object it can change apart from this one.
 */
using AutoMapper;
using PortfolioManager.Core;
using PortfolioManager.Util.Binding;
using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    [Serializable]
    public class UserPortfolioManagementSettings : SimpleBindableObject, IReadOnlyUserPortfolioManagementSettings
    {
        /// <summary>
        /// These initializers are the defaults. A new instance starts with NewestFirst and true,
        /// and so does one read by XmlSerializer from XML that lacks these elements.
        /// </summary>
        private CloseTradeAssignmentStrategyType _closeTradeAssignmentStrategyType = CloseTradeAssignmentStrategyType.NewestFirst;
        private bool _taxDeferredComponentReducesCostBase = true;

        public UserPortfolioManagementSettings Copy()
        {
            IMapper mapper = AutoMapperSetup.GetMapper();
            UserPortfolioManagementSettings mappedUserSettings = mapper.Map<UserPortfolioManagementSettings, UserPortfolioManagementSettings>(this);
            return mappedUserSettings;
        }

        /// <summary>
        /// 	CloseTradeAssignmentStrategyType specifies the order in which the position will be closed. 
        /// </summary>
        [XmlElement(ElementName = nameof(CloseTradeAssignmentStrategyType))]
        public CloseTradeAssignmentStrategyType CloseTradeAssignmentStrategyType
        {
            get { return _closeTradeAssignmentStrategyType; }
            set { SetProperty(ref _closeTradeAssignmentStrategyType, value, () => CloseTradeAssignmentStrategyType); }
        }

        /// <summary>
        /// 	TaxDeferredComponentReducesCostBase specifies if the tax deferred component of the income
        /// 	distribution reduces the cost base.
        /// </summary>
        [XmlElement(ElementName = nameof(TaxDeferredComponentReducesCostBase))]
        public bool TaxDeferredComponentReducesCostBase
        {
            get { return _taxDeferredComponentReducesCostBase; }
            set { SetProperty(ref _taxDeferredComponentReducesCostBase, value, () => TaxDeferredComponentReducesCostBase); }
        }
    }
}
