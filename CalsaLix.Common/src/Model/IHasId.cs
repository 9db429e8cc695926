/*
 * Id contract for model objects, used by NextId, plus a lookup that finds a section by id,
 * optionally typed.
 */
namespace CalsaLix.Common.Model
{
    public interface IHasId
    {
        int Id
        { get; }
    }

    public interface ISectionLookup
    {
        Section GetSectionById(int id);

        TSection GetSectionById<TSection>(int id) where TSection : Section;
    }
}
