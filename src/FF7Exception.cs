using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace soldier
{
    /// <summary>
    /// Exception that carries an eErrorCodes value alongside its message.
    /// </summary>
    public class FF7Exception : Exception
    {
        private eErrorCodes m_numero;

        /// <summary>
        /// the error code from the enumeration eErrorCodes
        /// </summary>
        public eErrorCodes ErrorCode
        {
            get { return m_numero; }
        }

        /// <summary>
        /// The message of the exception
        /// </summary>
        public override string Message
        {
            get
            {
                return base.Message;
            }
        }

        /// <summary>
        /// Retourne la méthode et la ligne qui ont lancé l'exception
        /// </summary>
        public string Origin
        {
            get
            {
                // The pattern matches French stack traces and takes the line number after "ligne".
                Regex reg = new Regex(".* dans .*.cs:ligne ([0-9]+)\\r\\n");
                Match match = reg.Match(this.StackTrace);
                // If no line matches, for example without debug info or under another UI language,
                // the group is empty and the result ends with ":".
                return this.TargetSite.DeclaringType.FullName + "." + this.TargetSite.Name + ":" + match.Groups[1].Value;
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_errorCode">La valeur de l'érror code</param>
        /// <param name="p_message">Le message associé</param>
        public FF7Exception(eErrorCodes p_errorCode, string p_message)
            : base(p_message)
        {
            this.m_numero = p_errorCode;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_message">Le message associé</param>
        public FF7Exception(string p_message) : base(p_message) { 
            // Without a code, the exception reports NO_ERROR.
            this.m_numero = eErrorCodes.NO_ERROR; 
        }
    }
}
