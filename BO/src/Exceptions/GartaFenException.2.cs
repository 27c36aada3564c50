/*
 * Defines an ApplicationException that carries a message and an integer Result, which the
 * constructor leaves at zero.
 */
using System;

namespace BO.Exceptions
{
	public class GartaFenException : ApplicationException
	{
		#region "Private Member Variables"
		private int _result;
		#endregion

		#region "Constructors"
        /// <summary>
        /// Construtor que chama o construtor da classe pai
        /// </summary>
        public GartaFenException(string gartaFenException) 
            : base(gartaFenException)
        {
           
        }
		#endregion

		#region "Public Properties" 
		/// <summary>
		/// Result reads _result, which only the private SetResult changes.
		/// </summary>
		public int Result => _result;
        #endregion

        #region "Private Methods"
        private void SetResult(int value)
        {
            _result = value;
        }
        #endregion
    }
}
