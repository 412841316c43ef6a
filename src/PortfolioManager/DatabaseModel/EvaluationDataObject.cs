/*
 * Persists a binary blob keyed by an evaluation identifier string, with the table and column names
 * fixed by the Persistent attributes rather than taken from the class and property names.
 */
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel
{
    [Persistent("lI1LGhFIBVBbah")]
    public class EvaluationDataObject : LightModelObjectBase
    {
        public EvaluationDataObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private string _EvaluationId;

        /// <summary>
        /// The unique index lets the database hold at most one row per EvaluationId, so storing a
        /// second blob under an existing identifier fails at commit.
        /// </summary>
        [Persistent("tDTyJ2Ra3PsD0X"), Indexed(Unique = true)]
        public string EvaluationId
        {
            get { return _EvaluationId; }
            set { SetPropertyValue(@"EvaluationId", ref _EvaluationId, value); }
        }

        private byte[] _Data;

        [Persistent("7W9q2nGLHEmTkL")]
        public byte[] Data
        {
            get { return _Data; }
            set { SetPropertyValue(@"Data", ref _Data, value); }
        }
    }
}
