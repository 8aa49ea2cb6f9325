/*
 * Abstract base of the main screen sections; the KnownType attributes let the serializer restore
 * ParentSection and ChildSection inside Model.Sections. Subclasses supply only the header image
 * type and size.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A group of the main screen. Its cards are the shown cards with its id, by priority.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParentSection))]
    [KnownType(typeof(ChildSection))]
    public abstract class Section
    {
        private LPImage _headerImage;

        [DataMember] public int Id { get; set; }
        [DataMember] public long Version { get; set; }
        [DataMember] public int Priority { get; set; }

        /// <summary>
        /// Recomputed on each read from Engine.Model.ShownCards, so hidden cards never appear.
        /// </summary>
        public List<Card> Cards
        {
            get { return Engine.Model.ShownCards.Where(card => card.SectionId == Id).OrderBy(card => card.Priority).ToList(); }
        }

        public LPImage HeaderImage
        {
            // Built once, with the Id and subclass size of that moment, and not saved.
            get { return _headerImage ?? (_headerImage = new LPImage(HeaderImageType, HeaderImageSize) { SectionId = Id }); }
        }

        protected abstract LPImageType HeaderImageType { get; }

        protected abstract ImageSize HeaderImageSize { get; }
    }
}
