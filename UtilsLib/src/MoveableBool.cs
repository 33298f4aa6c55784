/*
 * Holds a boolean target together with a float that ramps toward it. Set changes ValueBool, and
 * each OnUpdate moves ValueFloat toward 1 or 0 at the matching speed per unit of elapse, clamped
 * to [0,1]. IsZero and IsOne require both that the float has reached its end and that the target
 * agrees. The two VersionBool fields receive those results at the end of each OnUpdate.
 */
namespace UtilsLib
{
    public class MoveableBool
    {
        public bool ValueBool { get; private set; }
        public float ValueFloat { get; private set; }

        /// <summary>
        /// Tolerance for treating ValueFloat as being at 0 or 1.
        /// </summary>
        private const float Epsilon = 0.001f;

        public VersionBool IsZeroVersion;
        public VersionBool IsOneVersion;

        public MoveableBool(bool value)
        {
            ValueBool = value;
            if (value)
                ValueFloat = 1;
            else ValueFloat = 0;
            IsZeroVersion = new VersionBool(!value);
            IsOneVersion = new VersionBool(value);
        }

        private float SpeedIncrease = 1;
        private float SpeedDecrease = 1;

        public void SetSpeed(float speed)
        {
            SpeedIncrease = speed;
            SpeedDecrease = speed;
        }

        public void SetSpeed(float increase, float decrease)
        {
            SpeedIncrease = increase;
            SpeedDecrease = decrease;
        }

        /// <summary>
        /// Changes only the target; the float starts moving on the next OnUpdate.
        /// </summary>
        public void Set(bool value)
        {
            ValueBool = value;
        }

        /// <summary>
        /// With skipProgress the float jumps to 0 or 1 at once, but the VersionBool fields are
        /// refreshed only by the next OnUpdate.
        /// </summary>
        public void Set(bool value, bool skipProgress)
        {
            if (skipProgress)
            {
                ValueBool = value;
                ValueFloat = value ? 1 : 0;
            }
            else Set(value);
        } 

        public void OnUpdate(float elapse)
        {
            if (!ValueBool)
            {
                // With speed 2 and elapse 0.1 the float moves 0.2 per update, so a full swing
                // takes five updates.
                ValueFloat = ValueFloat - (elapse*SpeedDecrease);
                if (ValueFloat < 0)
                    ValueFloat = 0;
            }
            if (ValueBool)
            {
                ValueFloat = ValueFloat + (elapse*SpeedIncrease);
                if (ValueFloat > 1)
                    ValueFloat = 1;
            }

            IsZeroVersion.Set(IsZero());
            IsOneVersion.Set(IsOne());
        }

        public bool IsZero()
        {
            return ValueFloat < Epsilon && !ValueBool;
        }

        public bool NoZero()
        {
            return !IsZero();
        }

        public bool IsOne()
        {
            // True once ValueFloat passes 0.999 while the target is true.
            return ValueFloat > 1 - Epsilon && ValueBool;
        }

        public bool NoOne()
        {
            return !IsOne();
        }
    }
}
