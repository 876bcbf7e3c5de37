/*
 * Holds a timecode as hours, minutes, seconds and frames at a field rate, and converts it to and
 * from total frame counts, TimeSpan and DateTime values, strings and four-byte BCD. The Hours,
 * Minutes, Seconds and Frames setters bring out-of-range values back into range and carry the
 * excess upward: frames into seconds, seconds into minutes, minutes into hours, and hours wrap
 * modulo 24. Because of this, parsing, Set(long) and the +, - and Subtract arithmetic work by
 * assigning raw sums, differences or parts through those setters, in order from hours down to
 * frames. Every frame-count conversion goes through framesPerSec, which maps a FieldRate to a
 * whole number of frames per second. Comparison and equality use only the four fields and never
 * the rate.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace FenvoRix
{
    [Serializable()]    
    public class TimeCode : INotifyPropertyChanged
    {

        /// <summary>
        /// Raised by the five property setters, and only when the stored value actually changes. A
        /// carry assigns the larger unit before the smaller field is written, so one assignment can
        /// raise several events.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Protected members
        /// <summary>
        /// Constructors, CopyFrom and Set(TimeCode) write these fields directly. The values are
        /// only brought into range when they arrive through the property setters.
        /// </summary>
        protected int hours;
        protected int minutes;
        protected int seconds;
        protected int frames;

        /// <summary>
        /// framesPerSec counts NTSC as 30 frames per second; the parameterless and four-integer
        /// constructors keep this default.
        /// </summary>
        protected FieldRate fps = FieldRate.NTSC;

        #endregion

        #region Static members

        public static readonly TimeCode Empty = new TimeCode(0, 0, 0, 0);
        protected static readonly char[] delimeters = new char[] { ':', '.', ',' };
        public static char[] Delimeters
        {
            get { return delimeters; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new timecode that is zero.
        /// </summary>
        public TimeCode():base()
        {
        }

        /// <summary>
        /// Copies the rate and all four fields directly, without normalising them and without
        /// raising events.
        /// </summary>
        public TimeCode(TimeCode t)
        {
            this.fps = t.FPS;
            this.hours = t.Hours;
            this.minutes = t.Minutes;
            this.seconds = t.Seconds;
            this.frames = t.Frames;
        }

        /// <summary>
        /// Keeps only the time of day; the date part of the DateTime is dropped.
        /// </summary>
        public TimeCode(FieldRate rate, DateTime timeOfDay):this(rate,timeOfDay.TimeOfDay)
        {
        }

        /// <summary>
        /// The rate is stored first so framesPerSec uses it. Milliseconds become frames, truncated:
        /// 500 ms at NTSC is 0.5 * 30 = 15 frames, and 990 ms at PAL is 24.75, which becomes 24.
        /// </summary>
        public TimeCode(FieldRate rate, TimeSpan timeOfDay)
        {
            this.fps = rate;
            this.hours = timeOfDay.Hours;
            this.minutes = timeOfDay.Minutes;
            this.seconds = timeOfDay.Seconds;
            this.frames = (int)(timeOfDay.Milliseconds / 1000.0f * framesPerSec());            
        }

        /// <summary>
        /// Stores the values as given, with no carrying, and keeps the NTSC rate; new
        /// TimeCode(0,0,0,45) holds 45 frames.
        /// </summary>
        public TimeCode(int Hours, int Minutes, int Seconds, int Frames)
        {
            hours = Hours;
            minutes = Minutes;
            seconds = Seconds;
            frames = Frames;
        }
        /// <summary>
        /// The rate is set before Set(frames) so that the count is split at this rate.
        /// </summary>
        public TimeCode(FieldRate fieldRate, long frames)
        {
            this.fps = fieldRate;
            Set(frames);
        }
        #endregion

        #region Public Properties

        public FieldRate FPS
        {
            get { return fps; }
            // Changing the rate does not rescale the stored fields. 00:00:01.20 keeps the same
            // four numbers under a new rate, so its total frame count changes.
            set
            {
                if (fps != value)
                {
                    fps = value;
                    OnPropertyChanged("FPS");
                }
            }
        }

        public Int32 Hours
        {
            get { return hours; }
            set
            {
                // The double modulo keeps negative values inside 0 to 23, because C# % keeps the
                // sign of the dividend: -1 gives 23, and 25 gives 1.
                int temp = ((value % 24) + 24) % 24;

                if (hours != temp)
                {
                    hours = temp;
                    OnPropertyChanged("Hours");
                }
            }
        }

        public Int32 Minutes
        {
            get { return minutes; }
            set
            {
                int temp = value;

                int overflow = 0;

                // 125 leaves 5 with an overflow of 2 hours. -1 leaves 59 with an overflow of -1,
                // which the Hours setter then wraps, so 0 hours becomes 23.
                while (temp > 59)
                {
                    overflow++;
                    temp -= 60;
                }
                while (temp < 0)
                {
                    overflow--;
                    temp += 60;
                }

                if (overflow != 0)
                {
                    //add the overflow to the hours.
                    Hours += overflow;
                }

                if (minutes != temp)
                {                    
                    minutes = temp;
                    OnPropertyChanged("Minutes");
                }
            }
        }

        public Int32 Seconds
        {
            get { return seconds; }
            set
            {
                int temp = value;

                int overflow = 0;
                // 75 leaves 15 and adds 1 to Minutes, which can in turn carry into Hours, so one
                // assignment can ripple through every larger unit.
                while (temp > 59)
                {
                    overflow++;
                    temp -= 60;
                }
                while (temp < 0)
                {
                    overflow--;
                    temp += 60;
                }

                if (overflow != 0)
                {
                    Minutes += overflow;
                }

                if (seconds != temp)
                {                    
                    seconds = temp;
                    OnPropertyChanged("Seconds");
                }
            }
        }

        public Int32 Frames
        {
            get { return frames; }
            set
            {
                // The range depends on the current rate. At PAL (25), assigning 60 stores 10 and
                // adds 2 to Seconds; at 30 fps it stores 0 and adds 2.
                int maxFrames = framesPerSec(); ;

                int fr = value;

                int overflow = 0;

                while (fr >= maxFrames)
                {
                    overflow++;
                    fr -= maxFrames;
                }
                while (fr < 0)
                {
                    overflow--;
                    fr += maxFrames;
                }

                if (overflow != 0)
                {
                    //add overflow seconds to existing seconds.
                    Seconds += overflow;
                }

                if (frames != fr)
                {                    
                    frames = fr;
                    OnPropertyChanged("Frames");
                }
            }
        }

        #endregion

        #region Static members

        #endregion

        #region accessors.

        #region Frames

        #endregion
        /// <summary>
        /// Retrieves the total number of frames from the TimeCode.
        /// </summary>
        public Int32 GetTotalFrames()
        {
            // Uses int arithmetic at the current rate: 01:00:00.00 at 30 fps gives 1 * 60 * 60 *
            // 30 = 108000.
            int fps = framesPerSec();
            return frames + (seconds * fps) + (minutes * 60 * fps) + (hours * 60 * 60 * fps);
        }

        public Int32 GetTotalSeconds()
        {
            // Integer division drops the leftover frames: 00:00:01.29 at 30 fps is 59 frames,
            // which gives 1 second.
            return GetTotalFrames() / framesPerSec();
        }

        #endregion

        #region ToTimeSpan

        /// <summary>
        /// Frames become whole milliseconds, truncated: 15 frames at 30 fps gives 500 ms, and 1
        /// frame gives 33 ms.
        /// </summary>
        public TimeSpan ToTimeSpan()
        {
            //convert frames into miliseconds
            int milli = (int)(frames / (float)(framesPerSec()) * 1000);
            return new TimeSpan(0, hours, minutes, seconds, milli);
        }
        public DateTime ToDateTime()
        {            
            //convert frames into miliseconds
            int milli = (int)(frames / (float)(framesPerSec()) * 1000);
            // The date comes from the local clock at the time of the call, so the same timecode
            // gives a different DateTime on each day.
            DateTime d = DateTime.Now;
            return new DateTime(d.Year,d.Month,d.Day, hours, minutes, seconds, milli, DateTimeKind.Local);
        }

        #endregion

        #region GetFrames group


        /// <summary>
        /// Retrieves the number of frames based on the current field rate where
        /// this object was created.
        /// </summary>
        public long GetFrames()
        {
            return GetFrames(fps);
        }

        /// <summary>
        /// Only seconds, minutes and hours are scaled by the target rate; the frames field is added
        /// unchanged. 00:00:01.10 counted at PAL gives 10 + 25 = 35, and at 30 fps gives 40.
        /// </summary>
        public long GetFrames(FieldRate convertToFieldRate)
        {
            int f = framesPerSec(convertToFieldRate);
            long total = 0;
            total += frames;
            total += seconds * f;
            total += minutes * 60 * f;
            total += hours * 60 * 60 * f;

            return total;
        }

        #endregion

        #region Stringification methods

        public override string ToString()
        {
            // d2 pads each field to at least two digits, so 1, 2, 3 and 4 give "01:02:03.04".
            // Set(FieldRate, string) reads this back because '.' is one of the delimiters.
            string str = string.Format("{0:d2}:{1:d2}:{2:d2}.{3:d2}",
                hours, minutes, seconds, frames);
            return str;
        }

        #endregion

        #region Setters

        /// <summary>
        /// Unlike CopyFrom, this copies only the four fields and not the rate. It bypasses the
        /// setters, so nothing is normalised and no events fire.
        /// </summary>
        public void Set(TimeCode t)
        {
            hours = t.Hours;
            minutes = t.Minutes;
            seconds = t.Seconds;
            frames = t.Frames;
        }

        /// <summary>
        /// Splits a total count at the current rate through the setters. 108045 at 30 fps gives
        /// Hours = 108045/60/60/30 = 1, leaving 45; Minutes 0; Seconds 45/30 = 1; Frames 108045 %
        /// 30 = 15. The result is 01:00:01.15.
        /// </summary>
        public void Set(Int64 frames)
        {
            long fr = frames;

            long fpSec = framesPerSec();

            //get the hours
            this.Hours = (int)(fr / 60 / 60 / fpSec);
            fr -= hours * 60 * 60 * fpSec;
            this.Minutes = (int)(fr / 60 / fpSec);
            fr -= minutes * 60 * fpSec;
            this.Seconds = (int)(fr / fpSec);
            fr -= seconds * fpSec;
            // A negative count borrows through the setters. For -1 at 30 fps, division truncates
            // toward zero, so hours, minutes and seconds become 0. Frames = -1 then becomes 29 and
            // borrows a second, and each unit wraps down to 23:59:59.29.
            this.Frames = (int)(frames % fpSec);
            fr -= frames;

        }

        /// <summary>
        /// Writes the rate field directly, so no FPS event fires, and then splits the count at the
        /// new rate.
        /// </summary>
        public void Set(FieldRate rate, Int64 frames)
        {
            this.fps = rate;
            Set(frames);
        }

        public void Set(byte[] bcdTimeCode, int startIndex)
        {
            // Needs four bytes starting at startIndex, in the order frames, seconds, minutes,
            // hours. A null or short array throws ArgumentException.
            if (bcdTimeCode == null || bcdTimeCode.Length < startIndex + 4)
            {
                throw new ArgumentException("Expected 4 bytes for BCD values");
            }

            //Get the frames, the first byte in the array contains the units and tens of frames.
            this.Frames = (byte)(bcdTimeCode[startIndex] & 0X0F); //units of frames
            // Units sit in the low nibble and tens in the high nibble. The tens are masked to 2
            // bits for frames and 3 bits for the other fields, so higher bits are ignored. 0x25
            // gives 5, then +20, so 25 frames, applied through the setter at the current rate.
            this.Frames += (byte)(((bcdTimeCode[startIndex] >> 4) & 0x03) * 10); //tens of frames
            this.Seconds = (byte)(bcdTimeCode[startIndex + 1] & 0X0F);
            this.Seconds += (byte)(((bcdTimeCode[startIndex + 1] >> 4) & 0x7) * 10);
            this.Minutes = (byte)(bcdTimeCode[startIndex + 2] & 0X0F);
            this.Minutes += (byte)(((bcdTimeCode[startIndex + 2] >> 4) & 0x7) * 10);
            this.Hours = (byte)(bcdTimeCode[startIndex + 3] & 0X0F);
            // Without parentheses, >> still binds tighter than &, so this reads the byte the same
            // way as the others.
            this.Hours += (byte)((bcdTimeCode[startIndex + 3] >> 4 & 0x7) * 10);
        }

        #endregion

        /// <summary>
        /// Subtracts through compound assignment, largest unit first, so a negative result borrows
        /// from the units already reduced above it. 00:01:00.00 minus (0,0,0,1) at 30 fps gives
        /// 00:00:59.29.
        /// </summary>
        public TimeCode Subtract(int hours, int minutes, int seconds, int frames)
        {
            TimeCode newT = new TimeCode(this);
            newT.Hours -= hours;
            newT.Minutes -= minutes;
            newT.Seconds -= seconds;
            newT.Frames -= frames;

            return newT;
        }

        public TimeCode Subtract(TimeCode time)
        {
            return this - time;
        }

        public TimeCode Subtract(int frames)
        {
            return Subtract((long)frames);
        }

        /// <summary>
        /// Works on total frames at this object's rate. Results below zero wrap through Set(long),
        /// so zero minus 1 frame at 30 fps gives 23:59:59.29.
        /// </summary>
        public TimeCode Subtract(long frames)
        {
            long curFrames = this.GetFrames();
            return new TimeCode(fps, curFrames - frames);
        }

        public TimeCode Add(int frames)
        {
            return Add((long)frames);
        }

        public TimeCode Add(long frames)
        {
            long curFrames = this.GetFrames();
            // Totals of 24 hours or more wrap through the Hours setter, so 25 hours of frames
            // gives 01:00:00.00.
            return new TimeCode(this.fps, curFrames + frames);
        }

        public TimeCode Add(TimeCode time)
        {
            return this + time;
        }

        public void Set(FieldRate fieldRate, string timeString)
        {
            this.fps = fieldRate;

            if (string.IsNullOrEmpty(timeString))
            {
                Hours = 0;
                Minutes = 0;
                Seconds = 0;
                Frames = 0;
                return;
            }
            // With a count of 4, any extra separators stay inside the last piece: "1:2:3:4:5"
            // leaves "4:5", which Int32.Parse rejects with FormatException. Non-numeric parts also
            // throw.
            string[] strs = timeString.Split(TimeCode.Delimeters, 4);

            //default all these to zero
            hours = minutes = seconds = frames = 0;
            
            /** 
             * Here were support 4 variations of formatting a timecode string.
             *  If we pass a single value, we assume it means frames, two values
             *  seconds and frames, 3 values, mins, seconds, and frames, four values
             *  hours, mins, seconds, and frames.
             */
            if (strs.Length == 4)
            {
                // The fields were zeroed directly just above, so any parts that are not given stay
                // zero and the carries start from a clean base.
                Hours = Int32.Parse(strs[0]);
                Minutes = Int32.Parse(strs[1]);
                Seconds = Int32.Parse(strs[2]);
                Frames = Int32.Parse(strs[3]);
            }
            else if (strs.Length == 3)
            {
                Minutes = Int32.Parse(strs[0]);
                Seconds = Int32.Parse(strs[1]);
                Frames = Int32.Parse(strs[2]);
            }
            else if (strs.Length == 2)
            {
                Seconds = Int32.Parse(strs[0]);
                Frames = Int32.Parse(strs[1]);
            }
            else if (strs.Length == 1)
            {
                // A single part still goes through the Frames setter, so "90" at 30 fps becomes
                // 00:00:03.00.
                Frames = Int32.Parse(strs[0]);
            }
            else
            {
                Hours = 0;
                Minutes = 0;
                Seconds = 0;
                Frames = 0;
            }

        }

        /// <summary>
        /// Orders by hours, then minutes, seconds and frames, ignoring the rate, so equal fields at
        /// different rates compare equal.
        /// </summary>
        public int Compare(TimeCode time)
        {

            //-1 if this object precedes the param
            // 0 if equal
            // 1 if this objec exceeds the param
            if (time == null)
                throw new NullReferenceException("Supplied time value was null");

            //hours comparison
            int comp = hours.CompareTo(time.hours);
            if (comp == 0)
            {
                comp = minutes.CompareTo(time.minutes);
                if (comp == 0)
                {
                    comp = seconds.CompareTo(time.seconds);
                    if (comp == 0)
                    {
                        comp = frames.CompareTo(time.frames);
                    }
                }
            }

            return comp;
        }

        /// <summary>
        /// Unlike Set(TimeCode), this also copies the rate. A null argument is ignored, and the
        /// fields are written directly so no events fire.
        /// </summary>
        public void CopyFrom(TimeCode time)
        {
            if (time == null)
                return;

            this.fps = time.FPS;
            this.hours = time.Hours;
            this.minutes = time.Minutes;
            this.seconds = time.Seconds;
            this.frames = time.Frames;
        }

        #region private methods

        private int framesPerSec()
        {
            return framesPerSec(fps);
        }
        /// <summary>
        /// FR_60 gives 60; NTSC, FR_30 and FR_29_97 give a whole 30; FR_48 gives 48; PAL and FR_25
        /// give 25. Any other rate gives 24.
        /// </summary>
        private int framesPerSec(FieldRate fieldRate)
        {
            if (fieldRate == FieldRate.FR_60)
                return 60;
            else if (fieldRate == FieldRate.NTSC || fieldRate == FieldRate.FR_30 || fieldRate == FieldRate.FR_29_97)
                return 30;
            else if (fieldRate == FieldRate.FR_48)
                return 48;
            else if (fieldRate == FieldRate.PAL || fieldRate == FieldRate.FR_25)
                return 25;
            else
                return 24;
        }

        #endregion

        public override bool Equals(object obj)
        {
            TimeCode s = (obj as TimeCode);
            if (s == null)
                return false;

            if (Compare(s) != 0)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static TimeCode Parse(FieldRate rate, string s)
        {
            TimeCode t = new TimeCode();
            t.Set(rate,s);
            return t;
        }

        public static TimeCode Parse(byte[] bcdTimeCode, int startIndex)
        {
            // The bytes are read at the default NTSC rate of 30, because no rate is set before Set
            // is called.
            TimeCode t = new TimeCode();
            t.Set(bcdTimeCode, startIndex);
            return t;
        }

        /// <summary>
        /// Puts the tens in the high nibble and the units in the low nibble, so 23 seconds becomes
        /// 0x23. The byte order matches Set(byte[], int).
        /// </summary>
        public byte[] ToBCDTime()
        {
            byte[] val = new byte[4];
            //for each byte, among the lower 4 bits we store the value up to 9
            val[0] = (byte)((Frames / 10) << 4);
            val[0] += (byte)(Frames % 10);
            
            val[1] = (byte)((Seconds / 10) << 4);
            val[1] += (byte)(Seconds % 10);

            val[2] = (byte)((Minutes / 10) << 4);
            val[2] += (byte)(Minutes % 10);

            val[3] = (byte)((Hours / 10) << 4);
            val[3] += (byte)(Hours % 10);
            
            return val;
        }
        public int ToBCDTime(byte[] buffer, int startIndex)
        {
            byte[] bytes = ToBCDTime();
            if (buffer == null || buffer.Length < (bytes.Length + startIndex))
            {
                throw new ArgumentException("Specified buffer is not large enough to write BCD values");
            }

            for (int i = 0; i < bytes.Length; i++)
            {
                buffer[i + startIndex] = bytes[i];
            }
            return bytes.Length;
        }

        #region Operators

        public static bool operator <(TimeCode timeCode1, TimeCode timeCode2)
        {
            // Checks for exactly -1 or 1 from Compare. A null left operand throws, because Compare
            // is called on it.
            return timeCode1.Compare(timeCode2) == -1;
        }

        public static bool operator >(TimeCode timeCode1, TimeCode timeCode2)
        {
            return timeCode1.Compare(timeCode2) == 1;
        }

        public static bool operator ==(TimeCode timeCode1, TimeCode timeCode2)
        {
            //cover all the bases
            if (Object.ReferenceEquals(timeCode1, timeCode2)) return true; //both objects null, or same reference

            // The casts to object stop this operator from calling itself. When exactly one operand
            // is null, the result is unequal.
            if ((object)timeCode1 == null || (object)timeCode2 == null)
                return false;

            return timeCode1.Compare(timeCode2) == 0;
        }

        public static bool operator !=(TimeCode timeCode1, TimeCode timeCode2)
        {
            if (Object.ReferenceEquals(timeCode1, timeCode2)) return false;

            if ((object)timeCode1 == null || (object)timeCode2 == null)
                return true;

            return (timeCode1.Compare(timeCode2) != 0);

        }

        public static bool operator <=(TimeCode timeCode1, TimeCode timeCode2)
        {
            // Unlike == and !=, these operators do not handle null operands.
            int comp = timeCode1.Compare(timeCode2);
            return comp <= 0;
        }

        public static bool operator >=(TimeCode timeCode1, TimeCode timeCode2)
        {
            int comp = timeCode1.Compare(timeCode2);
            return comp >= 0;
        }

        public static TimeCode operator +(TimeCode timeCode1, TimeCode timeCode2)
        {
            // The result takes the left operand's rate, and the right operand's fields are added
            // as plain numbers with no conversion. Hours are assigned first so later carries add
            // onto stored values. 00:00:50.20 + 00:00:20.15 at 30 fps: Seconds 70 becomes 10 and
            // carries a minute, then Frames 35 becomes 5 and carries a second, giving 00:01:11.05.
            TimeCode newTime = new TimeCode();
            newTime.fps = timeCode1.fps;

            newTime.Hours = timeCode1.Hours + timeCode2.Hours;
            newTime.Minutes = timeCode1.Minutes + timeCode2.Minutes;
            newTime.Seconds = timeCode1.Seconds + timeCode2.Seconds;
            newTime.Frames = timeCode1.Frames + timeCode2.Frames;

            return newTime;

        }

        public static TimeCode operator -(TimeCode timeCode1, TimeCode timeCode2)
        {
            // Borrows the same way: 00:01:00.00 minus 00:00:00.01 gives Frames -1, which becomes
            // 29 and borrows down to 00:00:59.29. Below zero, the Hours setter wraps the result to
            // 23.
            TimeCode newTime = new TimeCode();
            newTime.fps = timeCode1.fps;
            newTime.Hours = timeCode1.Hours - timeCode2.Hours;
            newTime.Minutes = timeCode1.Minutes - timeCode2.Minutes;
            newTime.Seconds = timeCode1.Seconds - timeCode2.Seconds;
            newTime.Frames = timeCode1.Frames - timeCode2.Frames;

            return newTime;

        }

        #endregion

        #region INotifyPropertyChanged Members

        
        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local so that an unsubscribe between the null check and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

}
