/*
 * Reads a building project from XML, reshapes it in place and loads its rooms, building elements,
 * windows and doors into an SQLite database. Helper methods walk the Room children and treat each
 * room's Wall nodes as a closed ring in document order. From LineLength, Area, Thickness, Compass
 * and Gradient they derive corner offsets, footprints, outer surfaces and frustum volumes.
 * InsertDataIntoSQlite drives the flow: it asks an external application, through a native library,
 * to write an export file; normalises levels, wall lengths and floors; inserts zones and rooms;
 * runs three worker objects and joins their SQL; adds windows and doors; replays saved values from
 * Sinc.xml; and tidies zones. Decimal text is read by turning '.' into ',' before parsing with the
 * current culture, and written back with ',' turned into '.'.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace XmlToSqLite
{
    /// <summary>
    /// Every member is static and the class holds no mutable fields; the only state passed between
    /// methods is the XmlDocument, the SQLite connection and the files on disk.
    /// </summary>
    public static class XmlToSqLite
    {

        /// <summary>
        /// Path of the native library behind the three imports below; DllImport resolves it through
        /// the normal library search when one of them is first called.
        /// </summary>
        private const string _dllLocation = "Ade.2010.dll";

        /// <summary>
        /// The three native entry points are private and are called only by sendCommandtoArchline,
        /// always in the order connect, send, disconnect.
        /// </summary>
        [DllImport(_dllLocation)]
        private static extern void AdeSendCommandString(String command);

        [DllImport(_dllLocation)]
        private static extern void AdeConnect(Int32 HWnd);

        [DllImport(_dllLocation)]
        private static extern void AdeDisconnect();


        /// <summary>
        /// Returns the outer face area of a wall. When OtherSideRoomID is -1, 0 or -2, the face is
        /// rebuilt from geometry. Its length grows by the corner offsets at both ends, and its
        /// height (Area / LineLength) grows by the room's average floor thickness times (1 + 0.5 ×
        /// the number of floors with those same IDs). Example: LineLength 4, Area 10, offsets 0.3
        /// and 0.3, average floor 0.2, one such floor: length 4.6, height 2.5 + 0.3 = 2.8, result
        /// 12.88. Any other ID takes the matching wall's Area from the neighbouring room instead.
        /// </summary>
        public static Double WallExternalSurface(XmlNode wall)
        {
            int OtherRoomID = int.Parse(wall.SelectSingleNode("OtherSideRoomID").InnerText);
            if (OtherRoomID == -1 || OtherRoomID == 0 || OtherRoomID == -2)
            {
                Double ListOffsetNext = getNextWallTicknessOffset(wall);
                Double ListOffsetPrevious = getPreviousWallTicknessOffset(wall);
                Double lh = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace('.', ','));
                // Height is taken from the original length, before the corner offsets are added
                // below, so Area / LineLength stays the wall's real height.
                Double wH = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace('.', ',')) / lh;
                lh += ListOffsetNext + ListOffsetPrevious;
                XmlNodeList externalfloor = wall.ParentNode.SelectNodes("Floor[OtherSideRoomID=-2 or OtherSideRoomID=-1 or OtherSideRoomID=0]");
                wH += GetFloorAvgTickness(wall.ParentNode) * (1 + 0.5 * externalfloor.Count);
                return lh * wH;
            }
            else
            {
                // The neighbouring room is found among the root element's Room children by its ID
                // attribute, and inside it the Wall with this wall's ID; if either is absent, the
                // chained InnerText access throws NullReferenceException.
                Double Area = Double.Parse(wall.ParentNode.ParentNode.SelectSingleNode("Room[@ID='" + OtherRoomID + "']/Wall[@ID='" + wall.Attributes["ID"].InnerText + "']/Area").InnerText.Replace('.', ','));
                return Area;
            }
        }

        /// <summary>
        /// Same geometry as the first branch of WallExternalSurface, but applied to every wall
        /// whatever its OtherSideRoomID, so a wall facing another room also gets a length- and
        /// height-extended face instead of the neighbour's Area.
        /// </summary>
        public static Double WallDispersantSurface(XmlNode wall)
        {
            Double ListOffsetNext = getNextWallTicknessOffset(wall);
            Double ListOffsetPrevious = getPreviousWallTicknessOffset(wall);
            Double lh = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace('.', ','));
            Double wH = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace('.', ',')) / lh;
            lh += ListOffsetNext + ListOffsetPrevious;
            XmlNodeList externalfloor = wall.ParentNode.SelectNodes("Floor[OtherSideRoomID=0 or OtherSideRoomID=-1 or OtherSideRoomID=-2]");
            wH += GetFloorAvgTickness(wall.ParentNode) * (1 + 0.5 * externalfloor.Count);
            return lh * wH;
        }

        /// <summary>
        /// Treats the wall as a frustum between its inner Area and its outer surface, with
        /// Thickness as the height: V = (A1 + A2 + √(A1·A2)) · h / 3. Example: A1 10, A2 12.88,
        /// thickness 0.3: √128.8 ≈ 11.35, sum ≈ 34.23, volume ≈ 3.42.
        /// </summary>
        public static Double WallDispersantVolume(XmlNode wall)
        {
            Double th = Double.Parse(wall.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
            Double a1 = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace('.', ','));
            Double a2 = WallExternalSurface(wall);
            return (a1 + a2 + Math.Sqrt(a1 * a2)) * th / 3;
        }

        /// <summary>
        /// Halves the volume unless OtherSideRoomID reads exactly "-1"; the test compares text, so
        /// walls with "0" or "-2" are halved as well.
        /// </summary>
        public static Double WallNonDispersantVolume(XmlNode wall)
        {
            if (!wall.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1"))
            {
                return WallDispersantVolume(wall) / 2;
            }
            return WallDispersantVolume(wall);

        }

        /// <summary>
        /// Returns the length to add at the joint between this wall and the next wall in the room's
        /// ring, using both Compass values in degrees and the next wall's Thickness. The result
        /// equals thickness × cot(angle / 2), negated when the angle exceeds π, then multiplied by
        /// a sign flag. Example: cmp1 90, cmp2 0, thickness 0.3: difference 90, flag +1, angle 90°
        /// = π/2, cot(π/4) = 1, offset +0.3. With cmp1 0 and cmp2 90, the same steps give −0.3.
        /// </summary>
        public static Double getNextWallTicknessOffset(XmlNode wall)
        {
            XmlNode nWall = GetNextWall(wall);
            int multTH = 1;
            Double wallth = Double.Parse(nWall.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
            Double cmp1 = Double.Parse(wall.SelectSingleNode("Compass").InnerText.Replace('.', ','));
            Double cmp2 = Double.Parse(nWall.SelectSingleNode("Compass").InnerText.Replace('.', ','));
            // Adding 360 once maps differences in (−360, 0) into (0, 360); this normalised value
            // is used only for the comparison with 180 that sets the sign flag.
            Double alph = cmp1 - cmp2;
            if (alph < 0)
            {
                alph += 360;
            }
            if (alph > 180)
            {
                multTH = -1;
            }
            // The angle for the formula is built from the raw difference again, not the normalised
            // one; the modulo keeps the degree value below 360.
            alph = Math.Abs(180 - (cmp1 - cmp2)) % 360;

            alph = (Math.Abs(alph) * 2 * Math.PI) / 360; //radianti

            // Angles within 0.01 rad (about 0.57°) of π or 0 are snapped, so nearly straight
            // joints take the flat branch and the tangent is never taken near −π/2, where it
            // diverges.
            if (((alph + 0.01) > Math.PI) && ((alph - 0.01) < Math.PI))
                alph = Math.PI;
            if ((alph < 0.01) && (alph > -0.01))
                alph = 0;

            if (alph == Math.PI || alph == 0)
            {
                //angolo piatto 
                wallth = 0;
            }
            else
            {
                //angolo non piatto
                wallth = (-(wallth * Math.Tan((alph / 2) - (Math.PI / 2))));
                // Angles beyond π flip the sign once more; together with multTH, the two flips
                // decide whether the joint adds length or removes it.
                if (alph > Math.PI)
                    wallth = -wallth;
            }
            return wallth * multTH;

        }

        /// <summary>
        /// The offset at this wall's start joint is the next-joint offset of the previous wall, so
        /// it uses this wall's own Thickness and the previous and current Compass pair.
        /// </summary>
        public static Double getPreviousWallTicknessOffset(XmlNode wall)
        {
            return getNextWallTicknessOffset(GetPreviousWall(wall));
        }

        /// <summary>
        /// Finds the wall's position among its parent's Wall children by node identity and returns
        /// the Thickness of the wall before it, wrapping from the first wall to the last.
        /// </summary>
        public static Double GetPreviousWallTickness(XmlNode wall)
        {
            int y = -1;
            XmlNode container = wall.ParentNode;
            XmlNodeList all = container.SelectNodes("Wall");
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].Equals(wall))
                {
                    y = i;
                    break;
                }
            }
            y--;
            if (y == -1)
                y = all.Count - 1;
            return Double.Parse(all[y].SelectSingleNode("Thickness").InnerText.Replace('.', ','));
        }

        /// <summary>
        /// Same search as GetPreviousWallTickness, but the modulo wraps the last wall to the first;
        /// a room with a single wall returns that wall's own thickness.
        /// </summary>
        public static Double GetNextWallTickness(XmlNode wall)
        {
            int y = -1;
            XmlNode container = wall.ParentNode;
            XmlNodeList all = container.SelectNodes("Wall");
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].Equals(wall))
                {
                    y = i;
                    break;
                }
            }
            y = (y + 1) % all.Count;
            return Double.Parse(all[y].SelectSingleNode("Thickness").InnerText.Replace('.', ','));
        }

        /// <summary>
        /// Averages the absolute Thickness of every Floor child, so negative values count by their
        /// size. With no Floor children the sum is divided by zero in double arithmetic, and the
        /// result is NaN rather than an exception.
        /// </summary>
        public static Double GetFloorAvgTickness(XmlNode room)
        {
            XmlNodeList floors = room.SelectNodes("Floor");
            Double result = 0;
            foreach (XmlNode floor in floors)
            {
                result += Math.Abs(Double.Parse(floor.SelectSingleNode("Thickness").InnerText.Replace('.', ',')));
            }
            result /= floors.Count;
            return result;
        }

        /// <summary>
        /// Two levels above a Room is the document node, so the path starts at the root element and
        /// searches every room in the project; the IDs of the matching rooms are returned.
        /// </summary>
        public static List<int> GetNearRoom(XmlNode room)
        {
            //i vani adiacenti sono quelli dai quali si vede questo vano
            XmlNodeList near = room.ParentNode.ParentNode.SelectNodes("ARCHXPProjectForEnergyBrowser/Room[*[OtherSideRoomID=" + room.Attributes["ID"].InnerText + "]]");
            // IDs are collected in document order; the loop below keeps the first of any repeated
            // ID, so [3, 5, 3, 3] becomes [3, 5].
            List<int> result = new List<int>();
            for (int i = 0; i < near.Count; i++)
            {
                result.Add(int.Parse(near[i].Attributes["ID"].InnerText));
            }
            // After RemoveAt(j) the next item moves into j, so j steps back to check it too.
            for (int i = 0; i < result.Count; i++)
            {
                for (int j = i + 1; j < result.Count; j++)
                {
                    if (result[i] == result[j])
                        result.RemoveAt(j--);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the Wall sibling after this one in document order, with the walls as a ring: the
        /// last wall's next is the first. If the node is not among its parent's Wall children, y
        /// stays −1 and the first wall is returned.
        /// </summary>
        public static XmlNode GetNextWall(XmlNode currentWall)
        {
            int y = -1;
            XmlNode container = currentWall.ParentNode;
            XmlNodeList all = container.SelectNodes("Wall");
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].Equals(currentWall))
                {
                    y = i;
                    break;
                }
            }
            y = (y + 1) % all.Count;
            return all[y];
        }

        /// <summary>
        /// Mirror of GetNextWall: the first wall's previous is the last. Corner offsets are
        /// computed between walls that are consecutive in this order.
        /// </summary>
        public static XmlNode GetPreviousWall(XmlNode currentWall)
        {
            int y = -1;
            XmlNode container = currentWall.ParentNode;
            XmlNodeList all = container.SelectNodes("Wall");
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].Equals(currentWall))
                {
                    y = i;
                    break;
                }
            }
            y--;
            if (y == -1)
                y = all.Count - 1;
            return all[y];
        }

        /// <summary>
        /// A Floor's parent is a Room, and that Room's parent is the root element, so the relative
        /// "Room" path lists every room in the project.
        /// </summary>
        public static List<int> getOtherRoomFloor(XmlNode Floor)
        {
            //currentRoom is taken from Floor Node
            int floorID = int.Parse(Floor.Attributes["ID"].InnerText);
            int currentRoom = int.Parse(Floor.ParentNode.Attributes["ID"].InnerText);
            XmlNode Document = Floor.ParentNode.ParentNode;
            // Matches rooms holding a Floor with the same ID attribute whose OtherSideRoomID
            // equals this floor's room ID; the list is empty when none match.
            XmlNodeList source = Document.SelectNodes("Room[Floor[@ID='" + floorID + "']/OtherSideRoomID='" + currentRoom + "']");
            List<int> result = new List<int>();
            foreach (XmlNode room in source)
            {
                result.Add(int.Parse(room.Attributes["ID"].InnerText));
            }
            return result;
        }

        /// <summary>
        /// Lengthens walls whose corner offsets are negative. At each end with a negative offset,
        /// LineLength grows by the offset's size and Area is rescaled so that the height, Area /
        /// LineLength, stays the same. Example: LineLength 4, Area 10, previous offset −0.3: length
        /// 4.3, Area 10.75. Both offsets are read before either edit; they depend only on Compass
        /// and Thickness, so the edits do not change them.
        /// </summary>
        public static void CorrectInternalLengthWall(XmlDocument document)
        {
            XmlNodeList rooms = document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach (XmlNode room in rooms)
            {
                XmlNodeList walls = room.SelectNodes("Wall");
                foreach (XmlNode wall in walls)
                {
                    Double r = getPreviousWallTicknessOffset(wall);
                    Double k = getNextWallTicknessOffset(wall);
                    if (r < 0)
                    {
                        Double length_, sur, ratio;
                        length_ = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace(".", ","));
                        sur = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace(".", ","));
                        ratio = sur / length_;
                        length_ = length_ + -r;
                        sur = ratio * length_;
                        wall.SelectSingleNode("LineLength").InnerText = length_.ToString().Replace(',', '.');
                        wall.SelectSingleNode("Area").InnerText = sur.ToString().Replace(',', '.');
                    }
                    // The second correction rereads LineLength and Area, so it builds on the
                    // first: with both offsets at −0.3, the values 4 and 10 become 4.6 and 11.5.
                    if (k < 0)
                    {
                        Double length_, sur, ratio;
                        length_ = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace(".", ","));
                        sur = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace(".", ","));
                        ratio = sur / length_;
                        length_ = length_ + -k;
                        sur = ratio * length_;
                        wall.SelectSingleNode("LineLength").InnerText = length_.ToString().Replace(',', '.');
                        wall.SelectSingleNode("Area").InnerText = sur.ToString().Replace(',', '.');
                    }
                }
            }
        }

        /// <summary>
        /// Sums each selected wall's footprint as a trapezoid: thickness times the mean of its
        /// inner length and its length extended by both corner offsets, (2L + r + k) × th / 2. With
        /// disperdente true, only walls with OtherSideRoomID −1 count; with false, every other wall
        /// counts, including 0 and −2. Example: L 4, th 0.3, r = k = 0.3 gives (8 + 0.6) × 0.3 / 2
        /// = 1.29.
        /// </summary>
        public static Double getWallBaseArea(XmlNode Room, Boolean disperdente)
        {
            //note no internal floor gone
            XmlNodeList walls = Room.SelectNodes("Wall");
            Double result = 0;
            foreach (XmlNode wall in walls)
            {
                Double length = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace('.', ','));
                Double th = Double.Parse(wall.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
                Double r = getPreviousWallTicknessOffset(wall);
                Double k = getNextWallTicknessOffset(wall);
                int OtherRoomId = int.Parse(wall.SelectSingleNode("OtherSideRoomID").InnerText);
                if (disperdente && OtherRoomId == -1)
                {
                    result += (2 * length + ((r) + (k))) * th / 2;
                }
                else if (!disperdente && OtherRoomId != -1)
                {
                    result += (2 * length + ((r) + (k))) * th / 2;
                }
            }
            return result;
        }

        /// <summary>
        /// Same footprint sum over every wall, so it equals getWallBaseArea(room, true) +
        /// getWallBaseArea(room, false).
        /// </summary>
        public static Double getWallBaseArea(XmlNode Room)
        {
            //note no internal floor gone
            XmlNodeList walls = Room.SelectNodes("Wall");
            Double result = 0;
            foreach (XmlNode wall in walls)
            {
                Double length = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace('.', ','));
                Double th = Double.Parse(wall.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
                Double r = getPreviousWallTicknessOffset(wall);
                Double k = getNextWallTicknessOffset(wall);
                result += (2 * length + ((r) + (k))) * th / 2;
            }
            return result;
        }

        /// <summary>
        /// Gives this roof a share of the −1 walls' footprint in proportion to its Area among all
        /// Roof children of the room, divides that share by cos(Gradient in degrees) to lay it on
        /// the slope, and adds the roof's own Area. Example: roofs 20 and 30, this one 20,
        /// footprint 10: share 4; a gradient of 60° gives 4 / 0.5 = 8; result 28. As Gradient nears
        /// 90°, the cosine nears zero and the result grows without bound.
        /// </summary>
        public static Double RoofExternalSurface(XmlNode roof)
        {
            XmlNodeList d = roof.ParentNode.SelectNodes("Roof");
            int RoomId = int.Parse(roof.ParentNode.Attributes["ID"].InnerText);
            Double totalRoofArea = 0;
            foreach (XmlNode n in d)
            {
                totalRoofArea += Double.Parse(n.SelectSingleNode("Area").InnerText.Replace('.', ','));
            }
            Double roofRatio = Double.Parse(roof.SelectSingleNode("Area").InnerText.Replace('.', ',')) / totalRoofArea;
            Double roofGradient = Double.Parse(roof.SelectSingleNode("Gradient").InnerText.Replace('.', ','));
            Double roofArea = ((getWallBaseArea(roof.ParentNode, true) * roofRatio) / (Math.Cos(roofGradient * 2 * Math.PI / 360))) + Double.Parse(roof.SelectSingleNode("Area").InnerText.Replace('.', ','));
            return roofArea;
        }

        /// <summary>
        /// Frustum between the roof's Area and its outer surface, with Thickness as the height,
        /// using the same formula as WallDispersantVolume. Example: Area 20, surface 28, thickness
        /// 0.2: √560 ≈ 23.66, (48 + 23.66) × 0.2 / 3 ≈ 4.78.
        /// </summary>
        public static Double RoofVolume(XmlNode roof)
        {
            Double Sbase = Double.Parse(roof.SelectSingleNode("Area").InnerText.Replace('.', ','));
            Double Ssup = RoofExternalSurface(roof);
            Double height = Double.Parse(roof.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
            return (Ssup + Sbase + Math.Sqrt(Ssup * Sbase)) * height / 3;
        }

        /// <summary>
        /// Runs two passes per room. The first removes walls whose OtherSideRoomID equals their own
        /// room's ID. It folds their footprint and volume into RoomArea, RoomVolume and every Floor
        /// Area, and lengthens the wall before the first such wall. The second pass merges a wall
        /// into the next one when both carry the same ID, Compass and OtherSideRoomID text.
        /// </summary>
        public static void DeleteFakeWall(XmlDocument document)
        {
            XmlNodeList rooms = document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach (XmlNode room in rooms)
            {
                // The predicate is evaluated on each Wall, so ../@ID is that wall's Room ID
                // attribute.
                XmlNodeList walls = room.SelectNodes("Wall[OtherSideRoomID=../@ID]");

                //retrieve wall compass, previous wall compass, wall thickness
                if (walls.Count != 0)
                {
                    XmlNode wallPrevious = GetPreviousWall(walls[0]);
                    Double wallCmp1 = Math.Abs(Double.Parse(wallPrevious.SelectSingleNode("Compass").InnerText.Replace('.', ',')) - Double.Parse(walls[0].SelectSingleNode("Compass").InnerText.Replace('.', ',')));
                    // The previous wall gains thickness / sin(|Δcompass|): for thickness 0.3, a
                    // 90° difference adds 0.3 and a 30° difference adds 0.6. Equal compasses make
                    // the sine 0, and the addition becomes infinite.
                    Double wallThickness = Double.Parse(walls[0].SelectSingleNode("Thickness").InnerText.Replace('.', ',')) / Math.Sin(wallCmp1 * 2 * Math.PI / 360);

                    //assume first wall a-b is wall that we use as "parent for extra piece and previus wall."
                    // assume previus wall b-c
                    //change length of wall , line length of wall ab += thickness/cos(compass b - compass c);
                    wallPrevious.SelectSingleNode("LineLength").InnerText = (Double.Parse(wallPrevious.SelectSingleNode("LineLength").InnerText.Replace('.', ',')) + wallThickness).ToString();

                    //incrase room area and volume for each incorrect wall
                    Double a, v;
                    v = 0;
                    a = 0;
                    foreach (XmlNode wall in walls)
                    {
                        Double th = Double.Parse(wall.SelectSingleNode("Thickness").InnerText.Replace('.', ','));
                        Double length = Double.Parse(wall.SelectSingleNode("LineLength").InnerText.Replace('.', ','));
                        Double height = Double.Parse(wall.SelectSingleNode("Area").InnerText.Replace('.', ',')) / length;

                        // Each removed wall adds length × thickness to the area and length ×
                        // thickness × height to the volume. Example: LineLength 2, Thickness 0.2,
                        // Area 5: height 2.5, area +0.4, volume +1.0.
                        a += (length * th);
                        v += (height * th * length);
                        //remove wall
                        wall.ParentNode.RemoveChild(wall);
                    }
                    room.SelectSingleNode("RoomArea").InnerText = (Double.Parse(room.SelectSingleNode("RoomArea").InnerText.Replace('.', ',')) + a).ToString().Replace(',', '.');
                    room.SelectSingleNode("RoomVolume").InnerText = (Double.Parse(room.SelectSingleNode("RoomVolume").InnerText.Replace('.', ',')) + v).ToString().Replace(',', '.');

                    //intenal floor deploy done in intenal room generation.
                    //correction floor area
                    XmlNodeList floors = room.SelectNodes("Floor");
                    foreach (XmlNode floor in floors)
                    {
                        // Every Floor of the room receives the whole removed footprint a, not a
                        // share of it.
                        floor.SelectSingleNode("Area").InnerText = (Double.Parse(floor.SelectSingleNode("Area").InnerText.Replace('.', ',')) + a).ToString();
                    }
                }

                //second ragion
                //Delete Doubled Next Wall e.g Wall A has next wall A
                foreach (XmlNode aWall in room.SelectNodes("Wall"))
                {
                    // A room with a single wall finds itself as its next wall and matches on all
                    // three tests, so its length is doubled and then the wall is removed.
                    if (aWall.Attributes["ID"].InnerText.Equals(GetNextWall(aWall).Attributes["ID"].InnerText) &&
                            aWall.SelectSingleNode("Compass").InnerText.Equals(GetNextWall(aWall).SelectSingleNode("Compass").InnerText) &&
                            aWall.SelectSingleNode("OtherSideRoomID").InnerText.Equals(GetNextWall(aWall).SelectSingleNode("OtherSideRoomID").InnerText))
                    {
                        GetNextWall(aWall).SelectSingleNode("LineLength").InnerText = (Double.Parse(aWall.SelectSingleNode("LineLength").InnerText.Replace('.', ',')) + Double.Parse(GetNextWall(aWall).SelectSingleNode("LineLength").InnerText.Replace('.', ','))).ToString().Replace('.', ',');
                        aWall.ParentNode.RemoveChild(aWall);
                    }
                }
            }
        }

        /// <summary>
        /// For each room, works out how much floor area is missing. The expected area is RoomArea
        /// when the room has a Roof and twice RoomArea otherwise, minus the Area of floors with
        /// nonzero Thickness. A gap above 10 adds one new Floor carrying the gap; a smaller gap,
        /// even a negative one, is spread evenly over those floors. Example: RoomArea 20, no roof,
        /// floors totalling 25: gap 15, so a new floor of Area 15. With a roof and floors 12 and 6:
        /// gap 2, so each floor gets +1.
        /// </summary>
        public static void detectExternalFloor(XmlDocument document)
        {
            XmlNodeList RoomNodes = document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");
            foreach (XmlNode RoomNode in RoomNodes)
            {
                Double RoomArea = Double.Parse(RoomNode.SelectSingleNode("RoomArea").InnerText.Replace('.', ','));
                XmlNodeList FloorsNodes = RoomNode.SelectNodes("Floor[Thickness!=0]");
                Double FloorsAreaRoot = 0;
                // Picks the ID of the first Floor with the largest Area among all the room's
                // floors: no earlier floor may be equal or larger, and no later floor larger. The
                // new floor reuses this ID. A room without Floor children makes [0] null, and the
                // attribute access throws.
                int IDTail = int.Parse(RoomNode.SelectNodes("Floor[not(preceding-sibling::Floor/Area >= Area) and not(following-sibling::Floor/Area > Area)]")[0].Attributes["ID"].InnerText);
                Double minArea = Double.MaxValue;
                // The smallest floor with a thickness, or the first floor when none has one.
                XmlNode minNode = RoomNode.SelectSingleNode("Floor");
                foreach (XmlNode n in FloorsNodes)
                {
                    FloorsAreaRoot += Double.Parse(n.SelectSingleNode("Area").InnerText.Replace('.', ','));
                    if (Double.Parse(n.SelectSingleNode("Area").InnerText.Replace('.', ',')) < minArea)
                    {
                        minArea = Double.Parse(n.SelectSingleNode("Area").InnerText.Replace('.', ','));
                        minNode = n;
                    }
                }
                int MultipliedArea = 2;
                if (RoomNode.SelectNodes("Roof").Count > 0)
                {
                    MultipliedArea = 1;
                }
                Double missingFloorArea = MultipliedArea * RoomArea - FloorsAreaRoot;
                if (missingFloorArea > 10)
                {
                    //build xml data to add toputuput xml new floor nodes
                    String xmlS = "";
                    // The new floor copies the Set, Thickness, LineLength, Compass and Gradient
                    // text from minNode, sets OtherSideRoomID to −1 and x and y to 1, and records
                    // RoomArea as TolalFloorArea.
                    xmlS += "<Floor ID='" + IDTail + "'>";
                    xmlS += "<Set>" + minNode.SelectSingleNode("Set").InnerText + "</Set>";
                    xmlS += "<x>1</x>";
                    xmlS += "<y>1</y>";
                    xmlS += "<Area>" + missingFloorArea.ToString().Replace(',', '.') + "</Area>";
                    xmlS += "<Thickness>" + minNode.SelectSingleNode("Thickness").InnerText + "</Thickness>";
                    xmlS += "<LineLength>" + minNode.SelectSingleNode("LineLength").InnerText + "</LineLength>";
                    xmlS += "<Compass>" + minNode.SelectSingleNode("Compass").InnerText + "</Compass>";
                    xmlS += "<Gradient>" + minNode.SelectSingleNode("Gradient").InnerText + "</Gradient>";
                    xmlS += "<OtherSideRoomID>-1</OtherSideRoomID>";
                    xmlS += "<TolalFloorArea>" + RoomArea.ToString().Replace(',', '.') + "</TolalFloorArea>";
                    xmlS += "</Floor>";
                    // Assigning InnerXml reparses the room's whole content, so the existing
                    // children are replaced by new node objects; node references taken before this
                    // line no longer belong to the document.
                    RoomNode.InnerXml += xmlS;
                }
                else
                {
                    // With no thick floors this divides by zero in double arithmetic, but the loop
                    // below then has nothing to update.
                    missingFloorArea = missingFloorArea / FloorsNodes.Count;
                    foreach (XmlNode n in FloorsNodes)
                    {
                        n.SelectSingleNode("Area").InnerText = (Double.Parse(n.SelectSingleNode("Area").InnerText.Replace('.', ',')) + missingFloorArea).ToString().Replace(',', '.');
                    }
                }
            }
        }

        /// <summary>
        /// Adds this floor's share of the room's wall footprint to the floor's own Area. Example:
        /// other walls 4, −1 walls 6, Area 10, RoomArea 20: (2 + 6) × 0.5 + 10 = 14.
        /// </summary>
        public static Double FloorExternalSurface(XmlNode floor)
        {
            XmlNode room = floor.ParentNode;
            // Get ARea Total	
            //(TotaleAreaPareti corrette al 50% nel caso di pareti non disperdenti +
            // TotaleArePareti intere nel caso di disperdenti ) * (Area Superificie / TotaleArea)
            // piu area Superificie
            Double Stot = Double.Parse(room.SelectSingleNode("RoomArea").InnerText.Replace('.', ','));
            Double Area = Double.Parse(floor.SelectSingleNode("Area").InnerText.Replace('.', ','));
            return ((getWallBaseArea(room, false) / 2) + //non disperdenti
                            getWallBaseArea(room, true) //disperdenti
                            ) * (Area / Stot) + Area;
        }

        /// <summary>
        /// Frustum between the floor's Area and its outer surface; Thickness is taken as an
        /// absolute value, so a negative thickness still gives a positive volume.
        /// </summary>
        public static Double FloorDisperdantVolume(XmlNode floor)
        {
            Double area1 = Double.Parse(floor.SelectSingleNode("Area").InnerText.Replace('.', ','));
            Double area2 = FloorExternalSurface(floor);
            Double th = Math.Abs(Double.Parse(floor.SelectSingleNode("Thickness").InnerText.Replace('.', ',')));
            return (area1 + area2 + Math.Sqrt(area1 * area2)) * th / 3;
        }

        /// <summary>
        /// Steps back one position among all child nodes of the parent, not only elements, so text
        /// or comment nodes can be returned. The first child wraps to the last, and a node that is
        /// not found among the children also yields the last child.
        /// </summary>
        public static XmlNode getPreviousXmlNode(XmlNode node)
        {
            XmlNode parent = node.ParentNode;
            int i = 0;
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.Equals(node))
                {
                    break;
                }
                i++;
            }
            if (i == 0)
            {
                return parent.ChildNodes[parent.ChildNodes.Count - 1];
            }
            return parent.ChildNodes[(i - 1)];
        }

        /// <summary>
        /// After CorrectLevel the lowest level is 0, so LevelName &lt; 1 selects the rooms on that
        /// level. In each room, only the first floor with OtherSideRoomID below 1 and nonzero
        /// Thickness is set to −2; later matching floors keep their value.
        /// </summary>
        public static void DetectFloorToGround(XmlDocument document)
        {
            XmlNodeList Rooms = document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room[LevelName<1]");
            foreach (XmlNode RoomNode in Rooms)
            {
                XmlNodeList floors = RoomNode.SelectNodes("Floor[OtherSideRoomID<1 and Thickness!=0]");
                if (floors.Count > 0)
                {
                    floors[0].SelectSingleNode("OtherSideRoomID").InnerText = "-2";
                }
            }
        }

        //return true if all room are consistent.
        public static Boolean CoerencyControl(XmlDocument document)
        {
            // Gathers the OtherSideRoomID of every room child whose value is neither 0 nor −1, and
            // checks that a Room with that ID exists. −2 is not excluded, so it must also match a
            // room ID. The loop stops at the first missing room, and a project with no such
            // references passes.
            Boolean DocumentIsTrue = true;
            // >0 mean a container node with other level inside. -1 , 0 is external room.
            XmlNodeList ThisNodes = document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room/*[OtherSideRoomID!=0 and OtherSideRoomID!=-1]/OtherSideRoomID");
            foreach (XmlNode ThisNode in ThisNodes)
            {
                if (document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room[@ID=" + ThisNode.InnerText + "]").Count == 0)
                {
                    DocumentIsTrue = false;
                    break;
                }
            }
            return DocumentIsTrue;
        }

        /// <summary>
        /// Each call connects with window handle 0, sends one command string and disconnects;
        /// nothing reports whether the command succeeded.
        /// </summary>
        public static void sendCommandtoArchline(string command)
        {
            AdeConnect(0);
            AdeSendCommandString(command);
            AdeDisconnect();
        }

        /// <summary>
        /// Finds the smallest LevelName over all rooms, starting from the first room's value.
        /// Example: levels −1, 0 and 2 become 0, 1 and 3. With no rooms, the [0] lookup is null and
        /// reading it throws.
        /// </summary>
        public static void CorrectLevel(XmlDocument document)
        {
            //find lower leve
            int levelname = int.Parse(document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room/LevelName")[0].InnerText);
            int temp = 0;
            foreach (XmlNode node in document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room"))
            {
                temp = int.Parse(node.SelectSingleNode("LevelName").InnerText);
                if (temp < levelname)
                {
                    levelname = temp;
                }
            }
            // Levels are shifted so the lowest one becomes 0, also when it is negative.
            if (levelname != 0)
            {
                foreach (XmlNode node in document.SelectNodes("ARCHXPProjectForEnergyBrowser/Room"))
                {
                    node.SelectSingleNode("LevelName").InnerText = (int.Parse(node.SelectSingleNode("LevelName").InnerText) - levelname).ToString();
                }
            }
        }

        /// <summary>
        /// Writes a small XML file with the counts of Wall, Floor, Roof, Window and Door elements
        /// found anywhere in the project; Save replaces any existing file at that path.
        /// </summary>
        public static void SyncronousFile(string filename, XmlDocument project)
        {
            XmlDocument syncronousF = new XmlDocument();
            syncronousF.InnerXml = "<CountElement>" +
                "<CountWall>" + project.SelectNodes("//Wall").Count + "</CountWall>" +
                "<CountFloor>" + project.SelectNodes("//Floor").Count + "</CountFloor>" +
                "<CountRoof>" + project.SelectNodes("//Roof").Count + "</CountRoof>" +
                "<CountWindow>" + project.SelectNodes("//Window").Count + "</CountWindow>" +
                "<CountDoor>" + project.SelectNodes("//Door").Count + "</CountDoor>" +
                "</CountElement>";
            syncronousF.Save(filename);
        }

        /// <summary>
        /// Returns true only when all five element counts agree between the two documents; a single
        /// mismatch makes the &amp;= chain false.
        /// </summary>
        public static Boolean CoerencySyncronousCheck(XmlDocument sdoc, XmlDocument ddoc)
        {
            Boolean CoerencySincornizationCheck = sdoc.SelectNodes("//Wall").Count == ddoc.SelectNodes("//Wall").Count;
            CoerencySincornizationCheck &= sdoc.SelectNodes("//Roof").Count == ddoc.SelectNodes("//Roof").Count;
            CoerencySincornizationCheck &= sdoc.SelectNodes("//Floor").Count == ddoc.SelectNodes("//Floor").Count;
            CoerencySincornizationCheck &= sdoc.SelectNodes("//Door").Count == ddoc.SelectNodes("//Door").Count;
            CoerencySincornizationCheck &= sdoc.SelectNodes("//Window").Count == ddoc.SelectNodes("//Window").Count;
            return CoerencySincornizationCheck;
        }

        /// <summary>
        /// Accepts either ',' or '.' as the decimal separator and rewrites the value with '.' under
        /// the invariant culture, so numbers placed in SQL text do not depend on the machine's
        /// culture. Example: "1,5" becomes "1.5". Text that is not a number throws FormatException,
        /// so only numeric text reaches the query.
        /// </summary>
        private static string SqlNumber(string text)
        {
            return Double.Parse(text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs the whole import and returns the connection still open, leaving the caller to close
        /// it. The export command is sent first because the method later waits for the file it
        /// writes. The project is then normalised in a fixed order: CorrectLevel runs before
        /// DetectFloorToGround because the latter selects rooms with LevelName &lt; 1.
        /// </summary>
        public static SQLiteConnection InsertDataIntoSQlite(string filename, XmlDocument project)
        {
            
            // The command asks the external application to write its export to syncronous.xml in
            // the startup folder: the same path the polling loop below waits for and the end of
            // this method deletes.
            sendCommandtoArchline("SYSTEMDIALOG XML ROOMBOOK WINDOW DOOR ROOF SLAB SINGLE; \"" + Application.StartupPath +"\\syncronous.xml\";");
            CorrectLevel(project);
            CorrectInternalLengthWall(project);
            DetectFloorToGround(project);
            detectExternalFloor(project);
            // The database must already contain every table used below; nothing in this method
            // creates them.
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + filename + ";Version=3;");
            SQLiteCommand query = new SQLiteCommand(conn);
            conn.Open();

            // Prepare all data about rooms.
            // Choise Ze External
            SQLiteDataReader NorQuery;
            int idZe = 0;
            // Only when no Sinc.xml sits beside the database does this block run: it turns off
            // synchronous writes, inserts the four zones with IDs 0 to 3 and adds an acoustic zone
            // whose row ID becomes idZe. Otherwise idZe stays 0.
            if (!System.IO.File.Exists(System.IO.Path.GetDirectoryName(filename) + "\\Sinc.xml"))
            {
                query.CommandText = "PRAGMA synchronous=OFF";
                query.ExecuteNonQuery();
                query.CommandText = "INSERT INTO Zone_energetiche(ID,Nome,Tipologia) values (0,'Zona Energetica da certificare',0);";
                query.ExecuteNonQuery();
                query.CommandText = "INSERT INTO Zone_energetiche(ID,Nome,Tipologia) values (1,'Zona Energetica Riscaldata',1);";
                query.ExecuteNonQuery();
                query.CommandText = "INSERT INTO Zone_energetiche(ID,Nome,Tipologia) values (2,'Zona Energetica Non Normalmente Riscaldata',2);";
                query.ExecuteNonQuery();
                query.CommandText = "INSERT INTO Zone_energetiche(ID,Nome,Tipologia) values (3,'Zona Energetica Non Riscaldata',3);";
                query.ExecuteNonQuery();
                query.CommandText = "INSERT INTO Zone_acustiche(Nome) values ('Zona Acustica da certificare');";
                query.ExecuteNonQuery();
                query.CommandText = "SELECT last_insert_rowid()";
                NorQuery = query.ExecuteReader();
                NorQuery.Read();
                idZe = NorQuery.GetInt32(0);
                NorQuery.Close();
            }
            //get all rooms
            XmlNodeList rooms = project.SelectNodes("ARCHXPProjectForEnergyBrowser/Room");

            // Spins, without delay or timeout, until the export file exists; the calling thread
            // stays blocked while the external application writes it.
            while (!System.IO.File.Exists(Application.StartupPath + "\\syncronous.xml"))
            {
                
            }

            //carica file di risincronizzazione
            XmlDocument SyncFile = new XmlDocument();
            // With a null XmlResolver, the loader does not fetch external DTDs or entities named
            // in the file.
            SyncFile.XmlResolver = null;
            Boolean IsTry = false;
            // Load is retried until it succeeds; every exception is swallowed and the loop
            // continues.
            while (!IsTry)
            {
                try
                {
                    SyncFile.Load(Application.StartupPath + "\\syncronous.xml");
                    IsTry = true;
                }
                catch
                {
                }
            }
            
            foreach (XmlNode rom in rooms)
            {
                int RoomId = int.Parse(rom.Attributes["ID"].InnerText);
                // Single quotes are doubled because the name is placed inside a quoted SQL
                // literal; the room ID is appended to the name.
                String RoomFunzion = rom.SelectSingleNode("RoomFunction").InnerText.Replace("'", "''") + " " + RoomId;
                Double RoomArea = Double.Parse(rom.SelectSingleNode("RoomArea").InnerText.Replace('.', ','));
                // Outer area is RoomArea plus the full footprint of −1 walls plus half the
                // footprint of the other walls, the same weighting FloorExternalSurface uses.
                Double AreaSup = RoomArea + getWallBaseArea(rom, true) + getWallBaseArea(rom, false) / 2;
                Double RoomVolume = Double.Parse(rom.SelectSingleNode("RoomVolume").InnerText.Replace('.', ','));
                Double RoomHeight = Double.Parse(rom.SelectSingleNode("RoomHeight").InnerText.Replace('.', ','));
                int RoomLevelName = int.Parse(rom.SelectSingleNode("LevelName").InnerText);
                //get zone type
                String FlatName = rom.SelectSingleNode("FlatName").InnerText;
                // FlatName maps, ignoring case, to the zone IDs inserted above: R → 1, NNR → 2, NR
                // → 3, and anything else → 0.
                int Tipology = 0;
                if (FlatName.ToUpper().Equals("R"))
                    Tipology = 1;
                if (FlatName.ToUpper().Equals("NR"))
                    Tipology = 3;
                if (FlatName.ToUpper().Equals("NNR"))
                    Tipology = 2;
                // Sync counts the elements two levels below the export's root that carry a
                // UserParam with Code 'EB' and this ID; it is 0 when none match and above 1 if
                // several share the ID.
                int Sync = SyncFile.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + RoomId + "']").Count;
				// The room ID is stored both as ID and as ID_ARCHLINE, so later lookups by
				// ID_ARCHLINE return the same number.
				query.CommandText = "INSERT INTO Vani(ID,Nome,Sup_int,Volume,Altezza,Piano,ZE,ID_ARCHLINE,Sup_est,ZA,Sync) VALUES(" + RoomId + ",'" + RoomFunzion + "'," + RoomArea.ToString().Replace(',', '.') + "," + RoomVolume.ToString().Replace(',', '.') + "," + RoomHeight.ToString().Replace(',', '.') + "," + RoomLevelName + "," + Tipology + "," + RoomId + "," + AreaSup.ToString().Replace(',', '.') + "," + idZe + "," + Sync + ")";
                query.ExecuteNonQuery();
            }

            // The three workers run in parallel over the same project and export documents. Each
            // is joined before any ret is read, and the three results are concatenated into one
            // SQL batch.
            ThreadMuri tm = new ThreadMuri(project, SyncFile);
            ThreadSolai ts = new ThreadSolai(project, SyncFile);
            ThreadTetti tt = new ThreadTetti(project, SyncFile);
            tm.work.Start();
            ts.work.Start();
            tt.work.Start();
            tm.work.Join();
            ts.work.Join();
            tt.work.Join();
            query.CommandText = tm.ret.ToString() + ts.ret.ToString() + tt.ret.ToString();
            query.ExecuteNonQuery();

                // Windows and doors are handled after that batch because each one looks up the
                // Elementi row of its host Wall or Roof, and the Vani row of its neighbouring
                // room.
                foreach (XmlNode rom in rooms)
                {
                    int RoomId = int.Parse(rom.Attributes["ID"].InnerText);
                    String WindowElement = "";
                    XmlNodeList window = rom.SelectNodes("Window");
                    foreach (XmlNode element in window)
                    {
                        int ElementId = int.Parse(element.Attributes["ID"].InnerText);
                        String ElementName = "FINESTRA " + ElementId;
                        Double ElementSurface = Math.Round(Double.Parse(element.SelectSingleNode("Area").InnerText.Replace('.', ',')), 4);
                        Double ElementVolDisp;
                        //Intanto 2 nodi fittizzi
                        Double ElementX = Double.Parse(element.SelectSingleNode("x").InnerText.Replace('.', ','));
                        Double ElementY = Double.Parse(element.SelectSingleNode("y").InnerText.Replace('.', ','));
                        // The host is the nearest Wall or Roof before the element among the room's
                        // children, searched backwards with wrapping; the room needs at least one
                        // Wall or Roof child, or the search does not end.
                        XmlNode w = getPreviousXmlNode(element);
                        while (!w.Name.Equals("Wall") && !w.Name.Equals("Roof"))
                        {
                            w = getPreviousXmlNode(w);
                        }
                        Double spess = Math.Round(Double.Parse(w.SelectSingleNode("Thickness").InnerText.Replace('.', ',')), 4);
                        Double ElementVolume = (ElementSurface * spess);
                        int Disp;
                        // An element is dispersing when its OtherSideRoomID text is "-1" or "0";
                        // otherwise only half of its volume counts as dispersing. Example: Area 2,
                        // host thickness 0.3: volume 0.6, dispersing volume 0.6 or 0.3.
                        if (element.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || element.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0"))
                        {
                            Disp = 1;
                            ElementVolDisp = ElementVolume;
                        }
                        else
                        {
                            Disp = 0;
                            ElementVolDisp = ElementVolume / 2;
                        }
                        String Set = element.SelectSingleNode("Set").InnerText.Replace("'", "''");
                        Double ElementGradient = Math.Round(double.Parse(element.SelectSingleNode("Gradient").InnerText.Replace('.', ',')), 4);
                        Double ElementCompass = Math.Round(Double.Parse(element.SelectSingleNode("Compass").InnerText.Replace('.', ',')), 4);

                        int AdjecentRoomId = int.Parse(element.SelectSingleNode("OtherSideRoomID").InnerText);
                        if (Disp != 1)
                        {
                            // The neighbouring room comes from the host's OtherSideRoomID, not the
                            // element's, and must have a Vani row; when it has none, Read finds no
                            // row and GetInt32 fails. Dispersing elements always get −1, even when
                            // their own value is 0.
                            query.CommandText = "select ID from VANI where ID_ARCHLINE=" + SqlNumber(w.SelectSingleNode("OtherSideRoomID").InnerText);
                            NorQuery = query.ExecuteReader();
                            NorQuery.Read();
                            AdjecentRoomId = NorQuery.GetInt32(0);
                            NorQuery.Close();
                        }
                        else
                        {
                            AdjecentRoomId = -1;
                        }
                        int IdArchline, Container;
                        IdArchline = int.Parse(w.Attributes["ID"].InnerText);
                        // Container is the host's Elementi row for this room and neighbour; it
                        // must have been inserted by the worker batch, or GetInt32 fails the same
                        // way.
                        query.CommandText = "SELECT ID from ELEMENTI where Vano=" + RoomId + " and Vano_adiacente=" + AdjecentRoomId + " and ID_ARCHLINE=" + IdArchline;
                        NorQuery = query.ExecuteReader();
                        NorQuery.Read();
                        Container = NorQuery.GetInt32(0);
                        NorQuery.Close();
                        int Sync = SyncFile.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + ElementId + "']").Count;
                        // Windows are stored with Tipo 4. Area fills all three surfaces, x goes to
                        // Lunghezza and y to Altezza, and the seven fields between Container and
                        // Sync are 0. Statements for all windows and doors of a room collect in
                        // one string.
                        WindowElement += "INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,Container,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync) values('"
                            + ElementName + "'," + ElementId + "," + ElementSurface.ToString().Replace(',', '.') + "," + ElementSurface.ToString().Replace(',', '.') + "," + ElementSurface.ToString().Replace(',', '.')
                            + "," + ElementVolume.ToString().Replace(',', '.') + "," + ElementVolDisp.ToString().Replace(',', '.') + "," + Disp + ",'" + Set + "'," + spess.ToString().Replace(',', '.')
                            + "," + ElementX.ToString().Replace(',', '.') + "," + ElementY.ToString().Replace(',', '.') + "," + ElementCompass.ToString().Replace(',', '.')
                            + "," + ElementGradient.ToString().Replace(',', '.') + "," + AdjecentRoomId + "," + RoomId + ",4," + Container + ",0,0,0,0,0,0,0," + Sync + ");";
                    }
                    XmlNodeList door = rom.SelectNodes("Door");
                    foreach (XmlNode element in door)
                    {
                        int ElementId = int.Parse(element.Attributes["ID"].InnerText);
                        String ElementName = "PORTA " + ElementId;
                        Double ElementSurface = Math.Round(Double.Parse(element.SelectSingleNode("Area").InnerText.Replace('.', ',')), 4);
                        Double ElementVolDisp;
                        //Intanto 2 nodi fittizzi
                        Double ElementX = Double.Parse(element.SelectSingleNode("x").InnerText.Replace('.', ','));
                        Double ElementY = Double.Parse(element.SelectSingleNode("y").InnerText.Replace('.', ','));
                        XmlNode w = getPreviousXmlNode(element);
                        while (!w.Name.Equals("Wall") && !w.Name.Equals("Roof"))
                        {
                            w = getPreviousXmlNode(w);
                        }
                        Double spess = Math.Round(Double.Parse(w.SelectSingleNode("Thickness").InnerText.Replace('.', ',')), 4);
                        Double ElementVolume = (ElementSurface * spess);
                        int Disp;
                        if (element.SelectSingleNode("OtherSideRoomID").InnerText.Equals("-1") || element.SelectSingleNode("OtherSideRoomID").InnerText.Equals("0"))
                        {
                            Disp = 1;
                            ElementVolDisp = ElementVolume;
                        }
                        else
                        {
                            Disp = 0;
                            ElementVolDisp = ElementVolume / 2;
                        }
                        String Set = element.SelectSingleNode("Set").InnerText.Replace("'", "''");
                        Double ElementGradient = Math.Round(double.Parse(element.SelectSingleNode("Gradient").InnerText.Replace('.', ',')), 4);
                        Double ElementCompass = Math.Round(Double.Parse(element.SelectSingleNode("Compass").InnerText.Replace('.', ',')), 4);

                        int AdjecentRoomId = int.Parse(element.SelectSingleNode("OtherSideRoomID").InnerText);
                        if (Disp != 1)
                        {
                            query.CommandText = "select ID from VANI where ID_ARCHLINE=" + SqlNumber(w.SelectSingleNode("OtherSideRoomID").InnerText);
                            NorQuery = query.ExecuteReader();
                            NorQuery.Read();
                            AdjecentRoomId = NorQuery.GetInt32(0);
                            NorQuery.Close();
                        }
                        else
                        {
                            AdjecentRoomId = -1;
                        }
                        int IdArchline, Container;
                        IdArchline = int.Parse(w.Attributes["ID"].InnerText);
                        query.CommandText = "SELECT ID from ELEMENTI where Vano=" + RoomId + " and Vano_adiacente=" + AdjecentRoomId + " and ID_ARCHLINE=" + IdArchline;
                        NorQuery = query.ExecuteReader();
                        NorQuery.Read();
                        Container = NorQuery.GetInt32(0);
                        NorQuery.Close();
                        int Sync = SyncFile.SelectNodes("ARCHlineXP/*/*[UserParams/UserParam[@Code='EB'] and @ID='" + ElementId + "']").Count;
                        // Same statement as for windows, except for the name prefix and Tipo 5.
                        WindowElement += "INSERT INTO Elementi(Nome,ID_ARCHLINE,Sup_int,Sup_est,Sup_disp,Volume,Volume_disp,Disperdente,[Set],Spessore,Lunghezza,Altezza,Compass,Gradient,Vano_adiacente,Vano,Tipo,Container,dim_agg_oriz,dim_agg_vert,dist_ostr_est,alt_ostr_est,alfa_vert,alfa_oriz,alfa_ostr,Sync) values('"
                            + ElementName + "'," + ElementId + "," + ElementSurface.ToString().Replace(',', '.') + "," + ElementSurface.ToString().Replace(',', '.') + "," + ElementSurface.ToString().Replace(',', '.')
                            + "," + ElementVolume.ToString().Replace(',', '.') + "," + ElementVolDisp.ToString().Replace(',', '.') + "," + Disp + ",'" + Set + "'," + spess.ToString().Replace(',', '.')
                            + "," + ElementX.ToString().Replace(',', '.') + "," + ElementY.ToString().Replace(',', '.') + "," + ElementCompass.ToString().Replace(',', '.')
                            + "," + ElementGradient.ToString().Replace(',', '.') + "," + AdjecentRoomId + "," + RoomId + ",5," + Container + ",0,0,0,0,0,0,0," + Sync + ");";							
                    }
                    // One batch runs per room, after both its windows and its doors have been
                    // appended.
                    query.CommandText = WindowElement;
                    query.ExecuteNonQuery();
                }
                
                // Adds one row to Impianti_CI with the same fixed values on every call.
                query.CommandText = "Insert into Impianti_CI(eta_distr,eta_reg,eta_emiss,eta_gen,eta_tot,emi_car,emi_alt,emi_tipo,reg_sis,reg_ap,reg_etau,reg_car,reg_reg,distr_imp,distr_alt,distr_isol_distr,distr_mont,distr_isol_cant,distr_cor,gen_gen,F1,F2,F3,F4,F5,F6,F7,gen_fum,Presenza) values(null,null,null,null,null,-1,-1,-1,-1,'','',-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,0,0,0,0,0,-1,-1,0)";
                query.ExecuteNonQuery();
                XmlDocument SyncReturn = new XmlDocument();
                SyncReturn.XmlResolver = null;
                String strQ="";
                // When Sinc.xml exists, its Record entries restore saved fields on Elementi and
                // its Vano entries restore each room's ZE. Every numeric value passes through
                // SqlNumber, text values have their quotes doubled, and all updates run as one
                // batch.
                if (System.IO.File.Exists(System.IO.Path.GetDirectoryName(filename)+"\\Sinc.xml"))
                {
                    SyncReturn.Load(System.IO.Path.GetDirectoryName(filename) + "\\Sinc.xml");
                    foreach (XmlNode sCnode in SyncReturn.SelectNodes("Sinc/Record"))
                    {
                        // The WHERE clause limits each update to elements with Sync=1 whose room
                        // is synced and whose neighbour is −1, −2 or a synced room.
                        strQ += @"UPDATE ELEMENTI SET 
                                Gestore_Trasmittanze='" + sCnode.SelectSingleNode("Gestore").InnerText.Replace("'", "''") + "',Nome_Trasmittanza='" + sCnode.SelectSingleNode("Nome").InnerText.Replace("'", "''") + "'"
                                + @",Valore_U=" + SqlNumber(sCnode.SelectSingleNode("Valore").InnerText) + @",dim_agg_oriz="
                                + SqlNumber(sCnode.SelectSingleNode("dim_agg_oriz").InnerText) + @",dim_agg_vert="
                                + SqlNumber(sCnode.SelectSingleNode("dim_agg_vert").InnerText) + @",dist_ostr_est="
                                + SqlNumber(sCnode.SelectSingleNode("dist_ostr_est").InnerText) + @",alt_ostr_est="
                                + SqlNumber(sCnode.SelectSingleNode("alt_ostr_est").InnerText) + @",alfa_vert="
                                + SqlNumber(sCnode.SelectSingleNode("alfa_vert").InnerText) + @",alfa_oriz="
                                + SqlNumber(sCnode.SelectSingleNode("alfa_oriz").InnerText) + @",alfa_ostr="
                                + SqlNumber(sCnode.SelectSingleNode("alfa_ostr").InnerText) + " WHERE ID_ARCHLINE="
                                + SqlNumber(sCnode.SelectSingleNode("ID").InnerText) + " and Vano_adiacente="
                                + SqlNumber(sCnode.SelectSingleNode("OtherRoom").InnerText) + " and Vano="
                                + SqlNumber(sCnode.SelectSingleNode("CurrentRoom").InnerText)
                                + " and Vano in (select ID from Vani where Sync=1) and (Vano_Adiacente=-1 or Vano_Adiacente=-2 or Vano_Adiacente in (Select ID from Vani where Sync=1)) and Sync=1;";
                    }
                    foreach (XmlNode sCnode in SyncReturn.SelectNodes("Sinc/Vano"))
                    {
                        strQ +=   @"UPDATE VANI SET ZE=" + SqlNumber(sCnode.SelectSingleNode("ZE").InnerText) + " WHERE ID_ARCHLINE="
                                + SqlNumber(sCnode.SelectSingleNode("ID").InnerText) + " and Sync=1;";
                    }
                    query.CommandText = strQ;
                    query.ExecuteNonQuery();
                   
                }
                //pulizia fantasmi
                query.CommandText = "delete from Zone_Energetiche where ID not in(select ZE from Vani)";
                query.ExecuteNonQuery();
                // Lists the IDs of elements and rooms with Sync=0; UNION also drops duplicates
                // between the two sets.
                query.CommandText = "select DISTINCT(ID_ARCHLINE) FROM Elementi where Sync=0 UNION select ID FROM Vani where Sync=0";
                NorQuery = query.ExecuteReader();
                if (NorQuery.HasRows)
                {
                    // One SELINDEX clause is appended per ID and the whole string is sent in one
                    // call, so IDs 12 and 40 give "... SELECT SELINDEX 12 SELINDEX 40 #ENTER
                    // #ENTER".
                    String comandoArch = "#ADDSTRING #COSTPARAMETER \"EB\" \"EB\" \"EB\" \"1\" \"1\" #ENTER SELECT";
                    while (NorQuery.Read())
                    {
                        comandoArch += " SELINDEX " + NorQuery.GetInt32(0);
                    }
                    comandoArch += " #ENTER #ENTER";
                    sendCommandtoArchline(comandoArch);
                }
                NorQuery.Close();
                // Every row of Ombreggiatura_Elementi is deleted on each import.
                query.CommandText = "delete from Ombreggiatura_Elementi";
                query.ExecuteNonQuery();
                // Marks as dispersing the elements of rooms in Tipologia 0 zones whose
                // neighbouring room lies in a Tipologia 2 or 3 zone.
                query.CommandText = "Update elementi set disperdente=1 where Vano_adiacente in (Select V.ID from Vani V inner join Zone_energetiche ZE on (ZE.ID=V.ZE) where ZE.Tipologia=2 or ZE.Tipologia=3) and Vano in (Select V.ID from Vani V inner join Zone_Energetiche ZE on (ZE.ID=V.ZE) where ZE.Tipologia=0)";
                query.ExecuteNonQuery();
                // Deleting the export makes the next call wait for a fresh file instead of finding
                // this one already present.
                System.IO.File.Delete(Application.StartupPath + "\\syncronous.xml");
                
            return conn;
        }
    }
}
