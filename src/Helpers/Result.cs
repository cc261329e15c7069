/*
 * Holds a success or failure outcome with an optional reason text. Equality, hashing and the ==
 * and != operators compare only the outcome, so callers can test any result against the shared
 * Success and Failure instances.
 */
namespace ImageOverlayUtility.Helpers
{
    public class Result
    {
        public enum SuccessOrFailure { Success, Failure }

        public SuccessOrFailure result;

        public string reasonFailed;

        /// <summary>
        /// Shared instances for comparison; because reasonFailed is ignored, FailureWithReason("x")
        /// == Failure is true.
        /// </summary>
        internal static Result Success = new Result(SuccessOrFailure.Success);

        internal static Result Failure = new Result(SuccessOrFailure.Failure);


        public Result(SuccessOrFailure result)
        {
            this.result = result;
        }

        public Result(SuccessOrFailure result, string reasonFailed)
        {
            this.result = result;
            this.reasonFailed = reasonFailed;
        }

        public static Result FailureWithReason(string reason)
        {
            return new Result(SuccessOrFailure.Failure, reason);
        }

        public override bool Equals(object obj)
        {
            Result r = obj as Result;

            if (r == null)
            {
                return false;
            }

            // reasonFailed takes no part in equality.
            return this.result == r.result;
        }

        public bool Equals(Result r)
        {
            // The cast makes this a plain reference comparison rather than a call to the
            // overloaded == operator.
            if ((object)r == null)
            {
                return false;
            }

            return this.result == r.result;
        }

        /// <summary>
        /// Hashes only the outcome, so equal results always get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.result.GetHashCode();
        }

        public static bool operator ==(Result r1, Result r2)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(r1, r2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)r1 == null) || ((object)r2 == null))
            {
                return false;
            }

            // Return true if the fields match:
            return r1.result == r2.result;
        }

        public static bool operator !=(Result r1, Result r2)
        {
            // Delegates to ==, so null handling matches that operator.
            return !(r1 == r2);
        }
    }
}
