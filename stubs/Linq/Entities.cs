// Replacement for LINQ to SQL's association types (System.Data.Linq): the two ends of a
// relation between entities, as the generated entity classes use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Data.Linq
{
    /// <summary>
    /// The many end of a relation. Adding an entity that is already in the set does nothing, so the
    /// entity's own setter can add itself back without a loop.
    /// </summary>
    public sealed class EntitySet<TEntity> : IEnumerable<TEntity> where TEntity : class
    {
        readonly List<TEntity> entities = new List<TEntity>();
        readonly Action<TEntity> onAdd;
        readonly Action<TEntity> onRemove;

        public EntitySet(Action<TEntity> onAdd, Action<TEntity> onRemove)
        {
            this.onAdd = onAdd;
            this.onRemove = onRemove;
        }

        public void Add(TEntity entity)
        {
            if (entities.Contains(entity)) return;
            entities.Add(entity);
            if (onAdd != null) onAdd(entity);
        }

        public bool Remove(TEntity entity)
        {
            if (!entities.Remove(entity)) return false;
            if (onRemove != null) onRemove(entity);
            return true;
        }

        public void Assign(IEnumerable<TEntity> source)
        {
            foreach (TEntity entity in entities.ToArray()) Remove(entity);
            if (source != null) foreach (TEntity entity in source) Add(entity);
        }

        public IEnumerator<TEntity> GetEnumerator() { return entities.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// The one end of a relation.
    /// </summary>
    public struct EntityRef<TEntity> where TEntity : class
    {
        TEntity entity;
        bool assigned;

        public TEntity Entity
        {
            get { return entity; }
            set { entity = value; assigned = true; }
        }

        public bool HasLoadedOrAssignedValue { get { return assigned; } }
    }

    public class ForeignKeyReferenceAlreadyHasValueException : InvalidOperationException
    {
    }

    public class DuplicateKeyException : InvalidOperationException
    {
        public DuplicateKeyException()
            : base("Cannot add an entity with a key that is already in use.")
        {
        }
    }

    public enum ConflictMode { FailOnFirstConflict, ContinueOnConflict }
}
