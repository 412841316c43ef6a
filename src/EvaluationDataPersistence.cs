using System.Security.Cryptography;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Holds trial evaluation data in an XPO unit of work, with Triple DES keys kept as static state.
/// </summary>
public sealed class EvaluationDataPersistence : TrialLicenseBase {

	private bool _isInitialized;
	private TripleDESCryptoServiceProvider _tripleDesCryptoService;
	private UnitOfWork _unitOfWork;
	private EvaluationDataObject _evaluationDataObject;
	private static byte[] Key;
	private static byte[] Iv;

	/// <summary>
	/// The trial of the named product, whose evaluation data is kept in the database.
	/// </summary>
	public EvaluationDataPersistence(string productName, bool trial) : base(productName, trial) {
	}

	/// <summary>
	/// The trial's messages go to the user in a message box.
	/// </summary>
	protected override void ShowMessage(string message) {
		DevExpress.Xpf.Core.DXMessageBox.Show(message);
	}

	private sealed class ValueHolder {
		public string Value;
	}
}
