/*
 * Base entity type holding a name and a parent path, which only its constructors set.
 */
namespace ServiceContracts.Ad
{
    public class AdEntity
    {
        /// <summary>
        /// ParentPath stays null with this constructor.
        /// </summary>
        public AdEntity(string name)
        {
            Name = name;
        }

        public AdEntity(string name, AdPath parentPath)
        {
            Name = name;
            ParentPath = parentPath;
        }

        public string Name { get; private set; }

        public AdPath ParentPath { get; private set; }
    }
}
