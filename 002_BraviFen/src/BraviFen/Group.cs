/*
 * Pairs a group's id with its display name. ToString returns the name, so list controls show it.
 */
namespace BraviFen
{
    /// <summary>
    /// Benutzergruppe von BelsaRel
    /// </summary>
    public class Group
    {
        private string name;

        public string Id { get; }

        public Group(string name, string id)
        {
            this.name = name;
            Id = id;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
