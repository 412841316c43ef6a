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

	private sealed class ValueHolder {
		public string Value;
	}
}
