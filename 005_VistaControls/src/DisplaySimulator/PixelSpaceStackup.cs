/*
 * Groups a drawing's pixel spaces into stackups, each an observable list of bindable pixel spaces,
 * and pairs each member with its preview pixel space if one exists. GetStackups is the entry
 * point. It can start with one stackup holding every pixel space. It then adds stackups built over
 * the whole drawing. It can also add stackups built per master renewal frame, skipping any whose
 * ID list matches a stackup already collected. Stackups compare by ID and by the ordered IDs and
 * rectangles of their members, and AreEqual applies that comparison position by position across
 * two lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vista.Net;
using System.Collections.ObjectModel;
using Vista.SystemManager.Net.Bindable;
using Vista.Extensions;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.DisplaySimulator
{
    public class PixelSpaceStackup
    {

        /// <summary>
        /// Equivalent to calling the full overload with both flags false, which gives only the
        /// stackups built over the whole drawing.
        /// </summary>
        public static List<PixelSpaceStackup> GetStackups(DrawingData data)
        {
            return GetStackups(data, false);
        }
        /// <summary>
        /// Leaves out the stackup that holds every pixel space.
        /// </summary>
        public static List<PixelSpaceStackup> GetStackups(DrawingData data, bool addStackupsByFrameGroup)
        {
            return GetStackups(data, addStackupsByFrameGroup, false);
        }
        public static List<PixelSpaceStackup> GetStackups(DrawingData data, bool addStackupsByFrameGroup, bool includeAllPixelSpaces)
        {
            List<PixelSpaceStackup> stackups = new List<PixelSpaceStackup>();
            if (includeAllPixelSpaces)
            {
                // The combined stackup keeps ID -1 and takes every pixel space, previews included,
                // since nothing here filters on IsPreview.
                PixelSpaceStackup osbyLocation = new PixelSpaceStackup(-1);
                foreach (DrawingPixelSpace ps in data.PixelSpaces.Values) osbyLocation.pixelSpaces.Add(new BindableDrawingPixelSpace(ps));
                stackups.Add(osbyLocation);
            }
            // Passing -1 as the frame ID turns off the frame-area filter, so every non-preview
            // pixel space is placed.
            stackups.AddRange(getOverlappingPixelSpacesAsStackups(data, -1));
            if (addStackupsByFrameGroup)            
            {
                List<PixelSpaceStackup> byRenewalGroup = getFrameGroupsAsStackups(data);
                foreach (PixelSpaceStackup stackup in byRenewalGroup)
                {
                    // A frame stackup is dropped if its member IDs match, under ContentEqual,
                    // those of any stackup already in the list, so a frame that covers the whole
                    // drawing adds nothing new.
                    if(!stackups.Any(s=>stackup.PixelSpaces.Select(p=>p.ID).ContentEqual(s.PixelSpaces.Select(p=> p.ID))))
                        stackups.Add(stackup);
                }
            }
            return stackups;
        }

        protected static List<PixelSpaceStackup> getFrameGroupsAsStackups(DrawingData data)
        {
            List<PixelSpaceStackup> stackups = new List<PixelSpaceStackup>();
            if (data == null || data.PixelSpaces == null || data.PreviewPixelSpaceIDs == null)
                return stackups;

            List<int> masterFrameGroupIDs = data.GetMasterRenewalFrameIDs();
            // With zero or one master frame, no per-frame stackups are built. Each frame's
            // stackups are numbered from 0 again, so IDs repeat across frames.
            if (masterFrameGroupIDs != null && masterFrameGroupIDs.Count > 1) // no subsets if just one stackup
            {
                for (int i = 0; i < masterFrameGroupIDs.Count; i++)
                {
                    stackups.AddRange(getOverlappingPixelSpacesAsStackups(data, masterFrameGroupIDs[i]));
                }
            }
            return stackups;
        }
        protected readonly int id = -1;

        

        /// <summary>
        /// Greedy placement in dictionary order: each non-preview pixel space joins every existing
        /// stackup none of whose members it intersects, and opens a new stackup only if every
        /// existing one has an intersecting member. Example: A and B overlap and C touches neither.
        /// A opens stackup 0, B opens stackup 1, and C joins both.
        /// </summary>
        protected static List<PixelSpaceStackup> getOverlappingPixelSpacesAsStackups(DrawingData data, int renewalGroupID)
        {
            List<PixelSpaceStackup> stackups = new List<PixelSpaceStackup>();

            if (data == null || data.PixelSpaces == null || data.PreviewPixelSpaceIDs == null)
                return stackups;

            foreach (DrawingPixelSpace pixelSpace in data.PixelSpaces.Values)
            {
                if (pixelSpace.IsPreview)
                    continue;
                // Data.Frames is indexed by the frame ID, and pixel spaces outside that frame's
                // FrameAOR are skipped.
                if (renewalGroupID != -1 && !data.Frames[renewalGroupID].FrameAOR.IntersectsWith(pixelSpace.Rect))
                    continue;
                
                bool isStackedWithAnotherPS = false;
                // There is no break after a successful add, so one pixel space can end up in
                // several stackups.
                foreach (PixelSpaceStackup stack in stackups)
                {
                    bool intersectsStackedPS = false;
                    foreach (BindableDrawingPixelSpace stackedPixelSpace in stack.pixelSpaces)
                    {
                        PixelSpace ps = (PixelSpace)stackedPixelSpace;
                        // Previews added earlier are also members here, so a new pixel space is
                        // tested against their rectangles too.
                        if (ps.Rect.IntersectsWith(pixelSpace.Rect))
                        {
                            intersectsStackedPS = true;
                            break;
                        }
                    }
                    if (!intersectsStackedPS)
                    {
                        stack.pixelSpaces.Add(new BindableDrawingPixelSpace(pixelSpace));
                        //get preview if it exists
                        DrawingPixelSpace preview = data.GetPreviewPixelSpace(pixelSpace.ID);
                        // The preview is added right after its own pixel space and is not checked
                        // for intersection with the other members.
                        if (preview != null)
                            stack.pixelSpaces.Add(new BindableDrawingPixelSpace(preview));
                        isStackedWithAnotherPS = true;
                    }
                }
                if (!isStackedWithAnotherPS)
                {
                    // The new ID is the stackup's index within this call's result list.
                    PixelSpaceStackup ss = new PixelSpaceStackup(stackups.Count);
                    ss.pixelSpaces.Add(new BindableDrawingPixelSpace(pixelSpace));
                    //get preview if it exists
                    DrawingPixelSpace preview = data.GetPreviewPixelSpace(pixelSpace.ID);
                    if (preview != null) 
                        ss.pixelSpaces.Add(new BindableDrawingPixelSpace(preview));
                    stackups.Add(ss);
                }
            }
            return stackups;
        }
        /// <summary>
        /// Readonly and created with the object, so the ObservableCollection exposed by PixelSpaces
        /// is the same instance for the stackup's whole life.
        /// </summary>
        private readonly ObservableCollection<BindableDrawingPixelSpace> pixelSpaces = new ObservableCollection<BindableDrawingPixelSpace>();

        private PixelSpaceStackup(int id)
        {
            this.id = id;
        }

        public int ID { get { return id; } }

        /// <summary>
        /// Returns true as soon as any member, after conversion to PixelSpace, has IsPreview set.
        /// </summary>
        public bool ContainsPreview()
        {
            if (pixelSpaces == null) return false;
            foreach(BindableDrawingPixelSpace pixelSpace in pixelSpaces)
            {
                PixelSpace ps = (PixelSpace)pixelSpace;
                if (ps.IsPreview)
                    return true;
            }
            return false;
        }
        public bool ContainsProgram()
        {
            if (pixelSpaces == null) return false;
            foreach (BindableDrawingPixelSpace pixelSpace in pixelSpaces)
            {
                PixelSpace ps = (PixelSpace)pixelSpace;
                if (ps.IsProgram)
                    return true;
            }
            return false;
        }

        public ObservableCollection<BindableDrawingPixelSpace> PixelSpaces { get { return pixelSpaces; } }
        /// <summary>
        /// Linear scan by ID, so the result does not depend on whether the match is a preview or a
        /// program pixel space.
        /// </summary>
        public bool ContainsPixelSpaceID(int pixelSpaceID)
        {
            foreach (BindableDrawingPixelSpace pixelSpace in pixelSpaces)
            {
                PixelSpace ps = (PixelSpace)pixelSpace;
                if (ps.ID == pixelSpaceID)
                    return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            PixelSpaceStackup baseStackup = obj as PixelSpaceStackup;

            if (baseStackup == null)
                return false;

            // Two stackups with the same members but different IDs are not equal.
            if (baseStackup.id != id)
                return false;

            if (baseStackup.pixelSpaces.Count != pixelSpaces.Count)
                return false;

            // Comparison follows member order, so the same pixel spaces in a different order are
            // not equal. A null member on either side makes the result false.
            for (int i = 0; i < baseStackup.pixelSpaces.Count; i++)
            {
                BindableDrawingPixelSpace baseStackPixelSpace = baseStackup.pixelSpaces[i];
                BindableDrawingPixelSpace pixelSpace = pixelSpaces[i];

                if (baseStackPixelSpace == null
                    || pixelSpace == null
                    || baseStackPixelSpace.ID != pixelSpace.ID
                    || baseStackPixelSpace.Rect != pixelSpace.Rect)
                    return false;
            }
            return true;
        }

        public static bool AreEqual(IList<PixelSpaceStackup> stackupList1, IList<PixelSpaceStackup> stackupList2)
        {
            // Both null gives true, and exactly one null gives false. Otherwise lists must have
            // the same count and be equal element by element at the same index.
            if (((stackupList1 == null) || (stackupList2 == null)) && (!object.ReferenceEquals(stackupList1, stackupList2)))
                return false;
            if ((stackupList1 == null) && (stackupList2 == null))
                return true;
            if (stackupList1.Count != stackupList2.Count)
                return false;
            for (int i = 0; i < stackupList1.Count; i++)
            {
                PixelSpaceStackup a = stackupList1[i];
                PixelSpaceStackup b = stackupList2[i];
                if (!a.Equals(b))
                    return false;
            }
            return true; 
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
