// Stand-in for NHibernate 1.2's criteria names (NHibernate.Expression) that Quadato.Core uses: thin names
// over NHibernate 5's NHibernate.Criterion.
using NHibernate.Criterion;
using NHCriterion = NHibernate.Criterion.ICriterion;

namespace NHibernate.Expression
{
    /// <summary>A restriction of a criteria query, handed on to NHibernate.Criterion.</summary>
    public interface ICriterion
    {
        NHCriterion Criterion { get; }
    }

    public class EqExpression : ICriterion
    {
        public EqExpression(string propertyName, object value) { Criterion = Restrictions.Eq(propertyName, value); }
        public NHCriterion Criterion { get; private set; }
    }

    /// <summary>
    /// LIKE on a text property. On a reference (the lookups pass a name's LanguageString) the match is
    /// on its key, which PostgreSQL cannot compare with LIKE: there it is equality.
    /// </summary>
    public class LikeExpression : ICriterion
    {
        public LikeExpression(string propertyName, object value)
        {
            Criterion = value is string ? Restrictions.Like(propertyName, value) : Restrictions.Eq(propertyName, value);
        }

        public LikeExpression(string propertyName, string value, NHibernate.Criterion.MatchMode matchMode)
        {
            Criterion = Restrictions.Like(propertyName, value, matchMode);
        }

        public NHCriterion Criterion { get; private set; }
    }

    public static class MatchMode
    {
        public static readonly NHibernate.Criterion.MatchMode Exact = NHibernate.Criterion.MatchMode.Exact;
    }

    public static class Expression
    {
        public static ICriterion Eq(string propertyName, object value) { return new EqExpression(propertyName, value); }
        public static ICriterion Like(string propertyName, object value) { return new LikeExpression(propertyName, value); }
    }
}
