using System;
using System.Collections;

namespace TELLETIA.Cowculator.MK4LINK
{
    /// <summary>
    /// A list of script lines sent to the Micro Marque 4
    /// </summary>
    public class ActionScript : CollectionBase
    {
        /// <summary>
        /// The action Script
        /// </summary>
        public String this[Int32 index]
        {
            //getter and setter
            get { return ((String)this.List[index]); }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Extends the this[index] function to work with an action name
        /// </summary>
        public String this[String ActionName]
        {
            //getter and setter
            get {
                // Matches by prefix and the first matching line wins, header included; returns the
                // text between the first and second '='.
                foreach(Object o in this.List)
                    if(((String)o).StartsWith(ActionName))
                        return ((String)o).Split('=')[1];
                // Thrown when no line starts with ActionName.
                throw new IndexOutOfRangeException();
            }
            set {
                // Replaces the first matching line in place so its order is kept; otherwise
                // appends at the end.
                for(Int32 i = 0; i < this.List.Count; i++)
                {
                    if(((String)this.List[i]).StartsWith(ActionName))
                    {
                        this.List[i] = ActionName + "=" + value;
                        return;
                    }
                }
                this.List.Add(ActionName + "=" + value);
            }
        }



        /// <summary>
        /// Creates a new script object with "TELLETIA CowData File" header.
        /// </summary>
        public ActionScript()
        {
            this.List.Add("TELLETIA CowData File");
        }

		/// <summary>
		/// Creates a new script object with the specified header.
		/// </summary>
		/// <param name="header">The header to use for the script object</param>
		public ActionScript(String header)
		{
			this.List.Add(header);
		}

		/// <summary>
		/// Checks to see if the script has more than the header information.
		/// </summary>
		public Boolean HasScript()
		{
			// Index 0 always holds the header, so any further line counts as script.
			return (this.List.Count > 1);
		}

		/// <summary>
		/// Converts the ActionScriptObject into a script used by the Micro Marque 4
		/// </summary>
		/// <returns>An ActionScript in a String</returns>
		public String ToScript()
		{
			// Header "H" plus line "A=1" gives "#H#A=1#END#".
			String script = "#";
			foreach (Object o in this.List)
			{
				script += o.ToString() + "#";
			}
			script += "END#";
			return script;
		}
	}
}
