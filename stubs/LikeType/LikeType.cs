// Stand-in for Kleinware.LikeType: LikeType<T>, a named wrapper over one value that compares,
// hashes and prints as that value. Written from this project's callers.
using System;
using System.Collections.Generic;

namespace Kleinware.LikeType
{
    public abstract class LikeType<T> : IEquatable<LikeType<T>>
    {
        protected LikeType(T value, bool isNullAllowed = false)
        {
            if (value == null && !isNullAllowed) throw new ArgumentNullException(nameof(value));
            Value = value;
        }

        public T Value { get; }

        public static implicit operator T(LikeType<T> likeType) => likeType == null ? default(T) : likeType.Value;

        public bool Equals(LikeType<T> other)
            => !ReferenceEquals(other, null) && other.GetType() == GetType() && EqualityComparer<T>.Default.Equals(Value, other.Value);

        public override bool Equals(object obj) => Equals(obj as LikeType<T>);
        public override int GetHashCode() => Value == null ? 0 : Value.GetHashCode();
        public override string ToString() => Value == null ? string.Empty : Value.ToString();

        public static bool operator ==(LikeType<T> x, LikeType<T> y) => ReferenceEquals(x, null) ? ReferenceEquals(y, null) : x.Equals(y);
        public static bool operator !=(LikeType<T> x, LikeType<T> y) => !(x == y);
    }
}
