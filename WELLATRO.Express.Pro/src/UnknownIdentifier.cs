namespace WELLATRO.Express.Pro
{
    /// <summary>
    /// Implements identifiers specifically to be used in SQL helper only that helps identifying uknown identifiers
    /// </summary>
    public class UnknownIdentifier : IIdentifier
    {
        /// <summary>
        /// Holds the name
        /// </summary>
        private string m_sName;
        
        /// <summary>
        /// Holds the positions
        /// </summary>
        private System.Collections.ArrayList m_aPosition = new System.Collections.ArrayList();

        /// <summary>
        /// The constructor implementation
        /// </summary>
        /// <param name="name">The name of the identifier</param>
        /// <param name="position">The first position of the identifier</param>
        public UnknownIdentifier(string name, int position)
        {
            m_sName = name;
            // The first position is stored at construction, so Position is never empty.
            m_aPosition.Add(position);
        }
        /// <summary>
        /// Implements the name property declared in the Identifier contract interface
        /// </summary>
        public string Name
        {
            get { return m_sName; }
		}

        /// <summary>
        /// Gets the positions of the identifier
        /// </summary>
        public System.Collections.ArrayList Position
        {
            // Returns the live list rather than a copy, so changes made by callers affect this
            // identifier.
            get { return m_aPosition; }
        }

        /// <summary>
        /// Adds a new position to the unknown identifier
        /// </summary>
        /// <param name="position">Receives the new postion to be added</param>
        public void AddPosition(int position)
        {
            // Positions are not checked for duplicates, so adding the same position twice lists it
            // twice.
            m_aPosition.Add(position);
        }
    }
}
