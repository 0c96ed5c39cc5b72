/*
 * Tracks which wall ends meet at shared joints on the map and works out how wall outlines are
 * trimmed where walls meet. Each joint is a dictionary from a wall to the end (Start or End) that
 * sits at that joint. All joints live in one list that AddJoint grows and merges and RemoveWall
 * shrinks. Lookup helpers find the joint holding a given wall end, UpdatedPointWallJoints drags
 * connected ends after a wall moves, and the GetCanNotJoints methods collect wall ends reachable
 * through neighbouring joints. The static SetWallsCorners resets every wall's corners, then sorts
 * each joint's walls by outgoing direction and fits each neighbouring pair through
 * GetParametersWallJoint, GetWallJointCorners and RewriteOriginWallsCorners.
 */
using System.Linq;

namespace LorlaTo.Views.Controls
{
  public class MapViewWallJoints : global::System.IDisposable
  {
    private const double ANGLE_LINE_JOIN = 1.2217304763960306;
    /// <summary>
    /// Set once by Dispose; every public instance member checks it first and throws
    /// ObjectDisposedException when it is true.
    /// </summary>
    private bool m_IsDisposed;
    /// <summary>
    /// Each dictionary is one joint: its keys are the walls meeting there, and each value says
    /// which end of that wall touches it. A dictionary holds a wall at most once, so one joint
    /// records only one end of any wall. Lookups take the first joint that stores the requested
    /// wall and end.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>> m_WallJoints;
    /// <summary>
    /// Start-side counterpart of m_EndPreviewWallJoint, stored and returned through
    /// StartPreviewWallJoint.
    /// </summary>
    private PreviewWallJoint m_StartPreviewWallJoint;
    /// <summary>
    /// Pending joint used by AddEndPreviewWallJoint: its Joint wall and Type end are joined to the
    /// End of the wall passed in.
    /// </summary>
    private PreviewWallJoint m_EndPreviewWallJoint;
    /// <summary>
    /// Returns the live list, not a copy, so callers that add or remove joints change this object's
    /// state directly.
    /// </summary>
    public global::System.Collections.Generic.List<global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>> WallJoints
    {
      get
      {
        if (this.m_IsDisposed)
          throw new global::System.ObjectDisposedException("Object was disposed.");
        return this.m_WallJoints;
      }
    }
    public PreviewWallJoint StartPreviewWallJoint
    {
      get
      {
        if (this.m_IsDisposed)
          throw new global::System.ObjectDisposedException("Object was disposed.");
        return this.m_StartPreviewWallJoint;
      }
      set
      {
        if (this.m_IsDisposed)
          throw new global::System.ObjectDisposedException("Object was disposed.");
        this.m_StartPreviewWallJoint = value;
      }
    }
    public PreviewWallJoint EndPreviewWallJoint
    {
      get
      {
        if (this.m_IsDisposed)
          throw new global::System.ObjectDisposedException("Object was disposed.");
        return this.m_EndPreviewWallJoint;
      }
      set
      {
        if (this.m_IsDisposed)
          throw new global::System.ObjectDisposedException("Object was disposed.");
        this.m_EndPreviewWallJoint = value;
      }
    }
    public MapViewWallJoints()
    {
      this.m_IsDisposed = false;
      this.m_WallJoints = new global::System.Collections.Generic.List<global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>>();
      this.m_StartPreviewWallJoint = null;
      this.m_EndPreviewWallJoint = null;
    }
    /// <summary>
    /// A second call does nothing. Every joint dictionary is emptied before the list is cleared, so
    /// dictionaries a caller got earlier from WallJoints or GetValueJoints are empty afterwards
    /// too.
    /// </summary>
    public void Dispose()
    {
      if (!this.m_IsDisposed)
      {
        foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint in this.m_WallJoints)
          wallJoint.Clear();
        this.m_WallJoints.Clear();
        this.m_StartPreviewWallJoint = null;
        this.m_EndPreviewWallJoint = null;
        this.m_IsDisposed = true;
      }
    }
    /// <summary>
    /// Detaches only the given end of the wall, from the first joint that stores that wall with
    /// that end. If that joint then holds one entry or none, it is dropped, because a single end no
    /// longer connects anything. Example: joint {A Start, B End} with RemoveWall(A, Start) leaves
    /// {B End}, which is then removed from the list.
    /// </summary>
    public void RemoveWall(MapViewWallElement wall, JointType jointType)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint in this.m_WallJoints)
      {
        JointType jointType1;
        if (wallJoint.TryGetValue(wall, out jointType1) && jointType1 == jointType)
        {
          wallJoint.Remove(wall);
          if (wallJoint.Count <= 1)
          {
            // Removing from m_WallJoints inside its own foreach works only because the loop breaks
            // at once; continuing the enumeration after the change would throw
            // InvalidOperationException.
            this.m_WallJoints.Remove(wallJoint);
            break;
          }
          break;
        }
      }
    }
    /// <summary>
    /// Detaches both ends, Start first and then End; an end that has no joint is simply not found.
    /// </summary>
    public void RemoveWall(MapViewWallElement wall)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      this.RemoveWall(wall, JointType.Start);
      this.RemoveWall(wall, JointType.End);
    }
    /// <summary>
    /// Joins this wall's End to the end held by the end preview joint. Nothing happens when there
    /// is no end preview joint or no wall, and the preview is not cleared here.
    /// </summary>
    public void AddEndPreviewWallJoint(MapViewWallElement wall)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      if (this.m_EndPreviewWallJoint == null || wall == null)
        return;
      this.AddJoint(wall, JointType.End, this.m_EndPreviewWallJoint.Joint, this.m_EndPreviewWallJoint.Type);
    }
    /// <summary>
    /// Connects wall1's jointType1 end with wall2's jointType2 end. If neither end is in a joint
    /// yet, a new two-entry joint is created. If exactly one is, the other end is added to that
    /// joint. If both are, the second joint is removed from the list and its entries are copied
    /// into the first. Dictionary.Add throws ArgumentException when a wall is already a key of the
    /// joint it is added to.
    /// </summary>
    public void AddJoint(
      MapViewWallElement wall1,
      JointType jointType1,
      MapViewWallElement wall2,
      JointType jointType2)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> valueJoints1 = this.GetValueJoints(wall1, jointType1);
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> valueJoints2 = this.GetValueJoints(wall2, jointType2);
      if (valueJoints1 == null && valueJoints2 == null)
      {
        global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> dictionary = new global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>();
        dictionary.Add(wall1, jointType1);
        dictionary.Add(wall2, jointType2);
        this.m_WallJoints.Add(dictionary);
      }
      else if (valueJoints1 == null)
        valueJoints2.Add(wall1, jointType1);
      else if (valueJoints2 == null)
      {
        valueJoints1.Add(wall2, jointType2);
      }
      else
      {
        // The second joint is unlinked before its entries move, so only valueJoints1 remains in
        // the list. Example: {A End, B Start} and {C Start, D End}, joined by A End and C Start,
        // become {A End, B Start, C Start, D End}.
        this.m_WallJoints.Remove(valueJoints2);
        foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in valueJoints2)
          valueJoints1.Add(joint.Key, joint.Value);
      }
    }
    /// <summary>
    /// Collects wall ends two steps away from the given joints, without duplicates. For each end in
    /// checkJoints it takes the joint at that wall's opposite end. For every member of that joint
    /// it flips the member's end, then adds all entries of the joint found there, or the flipped
    /// end itself if there is no such joint. For otherJoints it stops one step earlier. Either
    /// argument may be null and is then skipped.
    /// </summary>
    public global::System.Collections.Generic.List<(MapViewWallElement, JointType)> GetCanNotJoints(
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> checkJoints,
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> otherJoints)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.List<(MapViewWallElement, JointType)> tupleList = new global::System.Collections.Generic.List<(MapViewWallElement, JointType)>();
      if (checkJoints != null)
      {
        foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> checkJoint in checkJoints)
        {
          global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
          // Only Start and End are followed. An entry with any other value, or whose opposite end
          // has no joint, is skipped through continue.
          switch (checkJoint.Value)
          {
            case JointType.Start:
              if (!this.TryGetValueJoints(checkJoint.Key, JointType.End, out wallJoints))
                continue;
              break;
            case JointType.End:
              if (!this.TryGetValueJoints(checkJoint.Key, JointType.Start, out wallJoints))
                continue;
              break;
            default:
              continue;
          }
          // Example: A Start is in checkJoints, A End is joined with B Start, and B End is joined
          // with C Start. The joint at A's End is {A End, B Start}. B flips to End and adds (B
          // End) and (C Start). A flips back to Start and adds the entries of any joint stored at
          // A Start.
          foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
          {
            // Any end value besides Start or End becomes None, which matches only a joint that
            // stores None.
            JointType jointType = joint.Value == JointType.Start ? JointType.End : (joint.Value == JointType.End ? JointType.Start : JointType.None);
            global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> joints;
            if (this.TryGetValueJoints(joint.Key, jointType, out joints))
            {
              foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> oppositeJoint in joints)
              {
                // List.Contains compares tuples by value, so each wall and end pair is listed
                // once.
                if (!tupleList.Contains((oppositeJoint.Key, oppositeJoint.Value)))
                  tupleList.Add((oppositeJoint.Key, oppositeJoint.Value));
              }
            }
            else if (!tupleList.Contains((joint.Key, jointType)))
              tupleList.Add((joint.Key, jointType));
          }
        }
      }
      if (otherJoints != null)
      {
        foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> otherJoint in otherJoints)
        {
          global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
          switch (otherJoint.Value)
          {
            case JointType.Start:
              if (!this.TryGetValueJoints(otherJoint.Key, JointType.End, out wallJoints))
                continue;
              break;
            case JointType.End:
              if (!this.TryGetValueJoints(otherJoint.Key, JointType.Start, out wallJoints))
                continue;
              break;
            default:
              continue;
          }
          // Unlike the checkJoints pass, the members of the joint at the opposite end are added as
          // stored, with no second hop.
          foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
          {
            if (!tupleList.Contains((joint.Key, joint.Value)))
              tupleList.Add((joint.Key, joint.Value));
          }
        }
      }
      return tupleList;
    }
    /// <summary>
    /// Lists walls joined at the far ends of the walls in checkJoints, skipping checkElement. For
    /// each other wall it finds the joint at that wall's opposite end and adds every wall there
    /// except that wall. Results are not deduplicated, so a wall reached from two walls appears
    /// twice. A null checkJoints yields an empty list.
    /// </summary>
    public global::System.Collections.Generic.List<MapViewWallElement> GetCanNotJointsForInsertion(
      MapViewWallElement checkElement,
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> checkJoints)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.List<MapViewWallElement> list = new global::System.Collections.Generic.List<MapViewWallElement>();
      if (checkJoints != null)
      {
        foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in checkJoints)
        {
          // The casts to object force a reference comparison, here and in the filter below, so any
          // == overload on the wall type is bypassed.
          if ((object) joint.Key != (object) checkElement)
          {
            JointType jointType = joint.Value == JointType.Start ? JointType.End : (joint.Value == JointType.End ? JointType.Start : JointType.None);
            global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
            if (this.TryGetValueJoints(joint.Key, jointType, out wallJoints))
              list.AddRange(wallJoints.Keys.Where<MapViewWallElement>((global::System.Func<MapViewWallElement, bool>) (o => (object) o != (object) joint.Key)));
          }
        }
      }
      return list;
    }
    /// <summary>
    /// Returns the first joint that holds this wall with this end, or null when none does. A null
    /// wall makes Dictionary.TryGetValue throw ArgumentNullException as soon as the list holds any
    /// joint; with an empty list the result is null.
    /// </summary>
    public global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> GetValueJoints(
      MapViewWallElement wall,
      JointType jointType)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> valueJoints = (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>) null;
      foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint in this.m_WallJoints)
      {
        JointType jointType1;
        if (wallJoint.TryGetValue(wall, out jointType1) && jointType1 == jointType)
        {
          valueJoints = wallJoint;
          break;
        }
      }
      return valueJoints;
    }
    /// <summary>
    /// Same search as GetValueJoints, but a null wall returns false without touching the
    /// dictionaries, and the joint found is passed out.
    /// </summary>
    public bool TryGetValueJoints(
      MapViewWallElement wall,
      JointType jointType,
      out global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      wallJoints = (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>) null;
      if (wall != null)
      {
        foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint in this.m_WallJoints)
        {
          JointType jointType1;
          if (wallJoint.TryGetValue(wall, out jointType1) && jointType1 == jointType)
          {
            wallJoints = wallJoint;
            break;
          }
        }
      }
      return wallJoints != null;
    }
    /// <summary>
    /// True when some joint stores this wall with exactly this end; a joint holding only the wall's
    /// other end does not count.
    /// </summary>
    public bool ContainsJoint(MapViewWallElement wall, JointType jointType)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      bool isFound = false;
      foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint in this.m_WallJoints)
      {
        JointType jointType1;
        if (wallJoint.TryGetValue(wall, out jointType1) && jointType1 == jointType)
        {
          isFound = true;
          break;
        }
      }
      return isFound;
    }
    /// <summary>
    /// True when wall2 shares a joint with either end of wall1, with Start checked first. A wall is
    /// a key of its own joints, so passing the same wall twice returns true whenever that wall has
    /// any joint.
    /// </summary>
    public bool ContainsJoints(MapViewWallElement wall1, MapViewWallElement wall2)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoint;
      return this.TryGetValueJoints(wall1, JointType.Start, out wallJoints) && wallJoints.ContainsKey(wall2) || this.TryGetValueJoints(wall1, JointType.End, out wallJoint) && wallJoint.ContainsKey(wall2);
    }
    /// <summary>
    /// Checks only the joint at wall1's given end; wall2 may be stored there with either of its
    /// ends.
    /// </summary>
    public bool ContainsJoints(
      MapViewWallElement wall1,
      JointType jointType1,
      MapViewWallElement wall2)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
      return this.TryGetValueJoints(wall1, jointType1, out wallJoints) && wallJoints.ContainsKey(wall2);
    }
    /// <summary>
    /// Runs the single-end update for Start and then for End, so every wall joined to either end
    /// follows this wall.
    /// </summary>
    public void UpdatedPointsWallJoints(
      MapViewWallElement wall,
      global::System.Collections.Generic.List<MapViewElement> selectedWalls)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      this.UpdatedPointWallJoints(wall, JointType.Start, selectedWalls);
      this.UpdatedPointWallJoints(wall, JointType.End, selectedWalls);
    }
    /// <summary>
    /// After a wall end has moved, snaps every other wall end stored in that joint onto the new
    /// point and has that wall re-check its bend through UpdatedCheckBend. Walls in selectedWalls
    /// and the moved wall itself are left untouched. Nothing happens when the end has no joint.
    /// </summary>
    public void UpdatedPointWallJoints(
      MapViewWallElement wall,
      JointType jointType,
      global::System.Collections.Generic.List<MapViewElement> selectedWalls)
    {
      if (this.m_IsDisposed)
        throw new global::System.ObjectDisposedException("Object was disposed.");
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> wallJoints;
      if (!this.TryGetValueJoints(wall, jointType, out wallJoints))
        return;
      // Start and End take the wall's matching end point; any other end value takes the default
      // point (0, 0).
      global::System.Windows.Point point = jointType == JointType.Start ? wall.StartPoint : (jointType == JointType.End ? wall.EndPoint : new global::System.Windows.Point());
      foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
      {
        if (!selectedWalls.Contains((MapViewElement) joint.Key) && (object) joint.Key != (object) wall)
        {
          // Entries stored with an end other than Start or End are not moved.
          switch (joint.Value)
          {
            case JointType.Start:
              joint.Key.StartPoint = point;
              joint.Key.UpdatedCheckBend();
              break;
            case JointType.End:
              joint.Key.EndPoint = point;
              joint.Key.UpdatedCheckBend();
              break;
          }
        }
      }
    }
    /// <summary>
    /// Recomputes the outline corners of every wall in elements from scratch, then trims them at
    /// each joint in listWallJoints. Elements that are not walls are ignored. A wall that sits in a
    /// joint but is missing from elements is not reset first, so its earlier corners are used.
    /// </summary>
    public static void SetWallsCorners(
      global::System.Collections.Generic.List<MapViewElement> elements,
      global::System.Collections.Generic.List<global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType>> listWallJoints)
    {
      foreach (MapViewElement element in elements)
      {
        if (element is MapViewWallElement wallElement)
        {
          // Clearing the additional corners and turning all four corner strokes on gives the
          // unjoined outline. The joint pass below overwrites it only where walls meet.
          wallElement.StartAdditionalCorner1 = new global::System.Windows.Point?();
          wallElement.StartAdditionalCorner2 = new global::System.Windows.Point?();
          wallElement.EndAdditionalCorner1 = new global::System.Windows.Point?();
          wallElement.EndAdditionalCorner2 = new global::System.Windows.Point?();
          wallElement.IsStrokedStartCorner1 = true;
          wallElement.IsStrokedStartCorner2 = true;
          wallElement.IsStrokedEndCorner1 = true;
          wallElement.IsStrokedEndCorner2 = true;
          global::System.Windows.Point startCorner1;
          global::System.Windows.Point startCorner2;
          global::System.Windows.Point endCorner1;
          global::System.Windows.Point endCorner2;
          Shaper.GetWallCorners(wallElement, out startCorner1, out startCorner2, out endCorner1, out endCorner2);
          wallElement.StartCorner1 = startCorner1;
          wallElement.StartCorner2 = startCorner2;
          wallElement.EndCorner1 = endCorner1;
          wallElement.EndCorner2 = endCorner2;
        }
      }
      foreach (global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> listWallJoint in listWallJoints)
      {
        // Walls are ordered by the angle at which they leave the joint. Each entry is paired with
        // the next, and the last with the first, so the loop goes round the joint once. Example:
        // walls at 10, 120 and 250 degrees give the pairs (10, 120), (120, 250) and (250, 10).
        global::System.Collections.Generic.List<(double, MapViewWallElement, JointType)> angleJoints = MapViewWallJoints.GetAngleJoints(listWallJoint);
        for (int index = 0; index < angleJoints.Count; ++index)
        {
          MapViewWallElement wall1 = angleJoints[index].Item2;
          JointType jointType1 = angleJoints[index].Item3;
          int nextIndex = index == angleJoints.Count - 1 ? 0 : index + 1;
          MapViewWallElement wall2 = angleJoints[nextIndex].Item2;
          JointType jointType2 = angleJoints[nextIndex].Item3;
          global::System.Windows.Vector direction1;
          global::System.Windows.Point checkPoint1;
          global::System.Windows.Point otherPoint1;
          global::System.Windows.Point checkCorner1;
          global::System.Windows.Point otherCorner1;
          double bend1;
          // wall1 is passed with isFirst true and wall2 with false, which selects opposite sides.
          // The corners written below match those sides: wall1's Start corner 1 or End corner 2,
          // and wall2's Start corner 2 or End corner 1.
          MapViewWallJoints.GetParametersWallJoint(out direction1, out checkPoint1, out otherPoint1, out checkCorner1, out otherCorner1, out bend1, wall1, jointType1, true);
          global::System.Windows.Vector direction2;
          global::System.Windows.Point checkPoint2;
          global::System.Windows.Point otherPoint2;
          global::System.Windows.Point checkCorner2;
          global::System.Windows.Point otherCorner2;
          double bend2;
          MapViewWallJoints.GetParametersWallJoint(out direction2, out checkPoint2, out otherPoint2, out checkCorner2, out otherCorner2, out bend2, wall2, jointType2, false);
          // Vector.AngleBetween returns degrees from -180 to 180. After conversion, a negative
          // result is shifted by 2π so the angle lies in [0, 2π). Example: -90 degrees becomes
          // -π/2 and then 3π/2.
          double angleDegrees = global::System.Windows.Vector.AngleBetween(direction1, direction2);
          double angleRadians = angleDegrees * global::System.Math.PI / 180.0;
          if (angleRadians < 0.0)
            angleRadians += 2.0 * global::System.Math.PI;
          global::System.Windows.Point newCornerWall1;
          global::System.Windows.Point newCornerWall2;
          global::System.Windows.Point? newAdditionalCornerWall1;
          global::System.Windows.Point? newAdditionalCornerWall2;
          if (MapViewWallJoints.GetWallJointCorners(out newCornerWall1, out newAdditionalCornerWall1, out newCornerWall2, out newAdditionalCornerWall2, checkPoint1, otherPoint1, checkCorner1, otherCorner1, checkPoint2, otherPoint2, checkCorner2, otherCorner2, wall1.Width, wall2.Width, bend1, bend2, angleRadians))
          {
            switch (jointType1)
            {
              case JointType.Start:
                wall1.StartCorner1 = newCornerWall1;
                wall1.StartAdditionalCorner1 = newAdditionalCornerWall1;
                // The first wall's trimmed corner stays stroked only when at least one of the two
                // walls is not of type Wall; between two plain walls that corner line is not
                // drawn.
                wall1.IsStrokedStartCorner1 = wall1.Type != WallElementType.Wall || wall2.Type != WallElementType.Wall;
                break;
              case JointType.End:
                wall1.EndCorner2 = newCornerWall1;
                wall1.EndAdditionalCorner2 = newAdditionalCornerWall1;
                wall1.IsStrokedEndCorner2 = wall1.Type != WallElementType.Wall || wall2.Type != WallElementType.Wall;
                break;
            }
            switch (jointType2)
            {
              case JointType.Start:
                wall2.StartCorner2 = newCornerWall2;
                wall2.StartAdditionalCorner2 = newAdditionalCornerWall2;
                // The second wall's corner is never stroked; continue just moves on to the next
                // pair.
                wall2.IsStrokedStartCorner2 = false;
                continue;
              case JointType.End:
                wall2.EndCorner1 = newCornerWall2;
                wall2.EndAdditionalCorner1 = newAdditionalCornerWall2;
                wall2.IsStrokedEndCorner1 = false;
                continue;
              default:
                continue;
            }
          }
          else
          {
            // The pair cannot be joined, so wall1 is dropped from this joint's ring. If wall1 was
            // already joined with the previous entry, both corners written by that pairing are
            // first reset to their plain side corners.
            if (index > 0)
              MapViewWallJoints.RewriteOriginWallsCorners(angleJoints[index - 1].Item2, angleJoints[index - 1].Item3, wall1, jointType1);
            angleJoints.Remove(angleJoints[index]);
            // The index steps back so that the loop's ++ lands on the previous entry, or on 0 when
            // the first entry was dropped, pairing it with the wall that now follows. Example:
            // with A, B, C and B failing at index 1, B is removed and index goes to -1 and then 0,
            // so A is paired with C. With one entry left there is no step back, and the loop ends.
            if (angleJoints.Count > 1)
              index -= index == 0 ? 1 : 2;
          }
        }
      }
    }
    /// <summary>
    /// Builds the inputs for joining one wall end. checkPoint is the end at the joint and
    /// otherPoint the far end. bend is the wall's bend seen from the joint, negated for End.
    /// checkCorner and otherCorner are the chosen side's corners at the joint end and the far end.
    /// isFirst picks side 1 at Start and side 2 at End; false picks the other side. vector runs
    /// from checkCorner to otherCorner for a straight wall, or toward MathShape.TangentPoint's
    /// result for a curved one.
    /// </summary>
    private static void GetParametersWallJoint(
      out global::System.Windows.Vector vector,
      out global::System.Windows.Point checkPoint,
      out global::System.Windows.Point otherPoint,
      out global::System.Windows.Point checkCorner,
      out global::System.Windows.Point otherCorner,
      out double bend,
      MapViewWallElement wall,
      JointType jointType,
      bool isFirst)
    {
      double wallBend = wall.Bend;
      // A bend of exactly ±π is moved 0.002 toward zero, so the arc centre is never computed from
      // exactly ±π. This value is replaced in the Start and End cases and kept only for other end
      // values.
      double bend1 = wallBend != global::System.Math.PI ? (wallBend != -global::System.Math.PI ? wallBend : wallBend + 0.002) : wallBend - 0.002;
      switch (jointType)
      {
        case JointType.Start:
          checkPoint = wall.StartPoint;
          otherPoint = wall.EndPoint;
          bend = wall.Bend;
          // At Start the adjusted bend is negated. At End the adjusted value keeps wall.Bend's
          // sign, because the returned bend there is already negated.
          bend1 = -(bend != global::System.Math.PI ? (bend != -global::System.Math.PI ? bend : bend + 0.002) : bend - 0.002);
          if (isFirst)
          {
            Shaper.GetWallCornersSide1(wall, out checkCorner, out otherCorner);
            break;
          }
          Shaper.GetWallCornersSide2(wall, out checkCorner, out otherCorner);
          break;
        case JointType.End:
          checkPoint = wall.EndPoint;
          otherPoint = wall.StartPoint;
          bend = -wall.Bend;
          bend1 = -bend != global::System.Math.PI ? (-bend != -global::System.Math.PI ? -bend : -bend + 0.002) : -bend - 0.002;
          if (isFirst)
          {
            // At End the side helper's outputs are taken in reverse order, since its first output
            // pairs with the Start end, as the Start case uses it. This puts checkCorner on the
            // joint end.
            Shaper.GetWallCornersSide2(wall, out otherCorner, out checkCorner);
            break;
          }
          Shaper.GetWallCornersSide1(wall, out otherCorner, out checkCorner);
          break;
        default:
          checkPoint = new global::System.Windows.Point();
          otherPoint = new global::System.Windows.Point();
          bend = 0.0;
          checkCorner = new global::System.Windows.Point();
          otherCorner = new global::System.Windows.Point();
          break;
      }
      if (bend1 != 0.0)
      {
        // The centre is computed from the far point to the check point, the reverse of the order
        // GetWallJointCorners uses, and with the adjusted bend.
        global::System.Windows.Point centerPointWallBend = Shaper.GetCenterPointWallBend(otherPoint, checkPoint, bend1);
        global::System.Windows.Point tangentPoint = MathShape.TangentPoint(centerPointWallBend, bend1, checkCorner);
        vector = tangentPoint - checkCorner;
      }
      else
        vector = otherCorner - checkCorner;
    }
    /// <summary>
    /// Decides whether two sides meeting at a joint can be trimmed to shared corners and, if so,
    /// computes the new corners; it returns false when they cannot. angle is the turn from wall1's
    /// side direction to wall2's, in [0, 2π). Checks run in this order: refusal cases, walls of
    /// different widths, unchanged corners, intersecting sides, an angle above π, and finally a
    /// fallback with additional corner points. Outputs stay (0, 0) and null unless a branch sets
    /// them.
    /// </summary>
    private static bool GetWallJointCorners(
      out global::System.Windows.Point newCornerWall1,
      out global::System.Windows.Point? newAdditionalCornerWall1,
      out global::System.Windows.Point newCornerWall2,
      out global::System.Windows.Point? newAdditionalCornerWall2,
      global::System.Windows.Point checkPointWall1,
      global::System.Windows.Point otherPointWall1,
      global::System.Windows.Point checkCornerWall1,
      global::System.Windows.Point otherCornerWall1,
      global::System.Windows.Point checkPointWall2,
      global::System.Windows.Point otherPointWall2,
      global::System.Windows.Point checkCornerWall2,
      global::System.Windows.Point otherCornerWall2,
      double widthWall1,
      double widthWall2,
      double bendWall1,
      double bendWall2,
      double angle)
    {
      newCornerWall1 = new global::System.Windows.Point();
      newCornerWall2 = new global::System.Windows.Point();
      newAdditionalCornerWall1 = new global::System.Windows.Point?();
      newAdditionalCornerWall2 = new global::System.Windows.Point?();
      bool isJoined = true;
      // Each arc centre comes from the joint point, the far point and the bend. The radius is the
      // distance from that centre to the side corner at the joint, so it describes the side edge
      // rather than the centre line.
      global::System.Windows.Point centerPointWallBend1 = Shaper.GetCenterPointWallBend(checkPointWall1, otherPointWall1, bendWall1);
      double radiusWall1 = MathShape.LengthLine(checkCornerWall1, centerPointWallBend1);
      global::System.Windows.Point centerPointWallBend2 = Shaper.GetCenterPointWallBend(checkPointWall2, otherPointWall2, bendWall2);
      double radiusWall2 = MathShape.LengthLine(checkCornerWall2, centerPointWallBend2);
      // Refused when the angle is at or above the upper threshold and the two sides have no
      // intersection point. Also refused when MathShape.IntersectionTwoLineHavePoint finds a point
      // between wall1's far point–far corner line and wall2's joint point–joint corner line, or
      // the same with the walls swapped.
      if (angle >= 4.71238898038469 && !Shaper.IntersectionWallsSidesHavePoint(checkPointWall1, checkCornerWall1, otherCornerWall1, checkPointWall2, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2, centerPointWallBend1, centerPointWallBend2, radiusWall1, radiusWall2) || MathShape.IntersectionTwoLineHavePoint(otherPointWall1, otherCornerWall1, checkPointWall2, checkCornerWall2) || MathShape.IntersectionTwoLineHavePoint(otherPointWall2, otherCornerWall2, checkPointWall1, checkCornerWall1))
      {
        isJoined = false;
      }
      else
      {
        // Walls of different widths use the dedicated calculation when they are nearly collinear
        // (within 0.01 of π), or when the angle exceeds π/2 plus asin(narrow/wide) and
        // Shaper.CheckSidesWallsForDifferentWidths agrees. Example: widths 10 and 20 give π/2 +
        // π/6, about 2.094, so an angle of 2.2 qualifies and 2.0 does not.
        if (widthWall1 != widthWall2 && (global::System.Math.Abs(angle - global::System.Math.PI) <= 0.01 || angle > global::System.Math.PI / 2.0 + global::System.Math.Asin(global::System.Math.Min(widthWall1, widthWall2) / global::System.Math.Max(widthWall1, widthWall2)) && Shaper.CheckSidesWallsForDifferentWidths(checkPointWall1, checkCornerWall1, otherCornerWall1, checkPointWall2, checkCornerWall2, otherCornerWall2, widthWall1, widthWall2, bendWall1, bendWall2, centerPointWallBend1, centerPointWallBend2, radiusWall1, radiusWall2)))
          Shaper.GetIntersectionCornersWallsForDifferentWidths(out newCornerWall1, out newAdditionalCornerWall1, out newCornerWall2, out newAdditionalCornerWall2, checkPointWall1, checkCornerWall1, otherCornerWall1, checkPointWall2, checkCornerWall2, otherCornerWall2, widthWall1, widthWall2, bendWall1, bendWall2, centerPointWallBend1, centerPointWallBend2, radiusWall1, radiusWall2);
        else if (global::System.Math.Abs(angle - global::System.Math.PI) <= 0.01 || global::System.Math.Abs(global::System.Math.Abs(bendWall1) - global::System.Math.PI) <= 0.01 && global::System.Math.Abs(global::System.Math.Abs(bendWall2) - global::System.Math.PI) <= 0.01 && (Shaper.IsEqualPointsRounding(checkPointWall1, checkPointWall2, 3) && Shaper.IsEqualPointsRounding(otherPointWall1, otherPointWall2, 3)))
        {
          // Reached when the sides are nearly collinear, or when both walls have a bend within
          // 0.01 of ±π and their check and far points match after rounding to 3 decimals. The
          // existing side corners are kept as the joint corners.
          newCornerWall1 = checkCornerWall1;
          newCornerWall2 = checkCornerWall2;
        }
        else if ((angle >= 1.2217304763960306 || angle == 0.0 && (bendWall1 != 0.0 || bendWall2 != 0.0)) && Shaper.IsIntersectionWallsSides(checkPointWall1, checkCornerWall1, otherCornerWall1, checkPointWall2, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2, centerPointWallBend1, centerPointWallBend2, radiusWall1, radiusWall2, angle))
          isJoined = Shaper.GetIntersectionCornersWalls(out newCornerWall1, out newCornerWall2, checkPointWall1, checkCornerWall1, otherCornerWall1, checkPointWall2, checkCornerWall2, otherCornerWall2, bendWall1, bendWall2, centerPointWallBend1, centerPointWallBend2, radiusWall1, radiusWall2, angle);
        else if (angle > global::System.Math.PI)
          isJoined = false;
        else
          Shaper.GetIntersectionCornersWallsWithAdditionalPoints(out newCornerWall1, out newAdditionalCornerWall1, out newCornerWall2, out newAdditionalCornerWall2, checkCornerWall1, checkCornerWall2, widthWall1, widthWall2);
      }
      // isJoined stays true in the different-width, unchanged-corner and additional-points
      // branches. It is false only after the refusal test, a failed GetIntersectionCornersWalls,
      // or an angle above π when the intersection branch does not apply.
      return isJoined;
    }
    /// <summary>
    /// Undoes one pairing made by SetWallsCorners. wall1's corner on its first side and wall2's
    /// corner on its second side go back to Shaper's plain side corners, with no additional corner
    /// and the stroke on. The side choice mirrors the isFirst rule in GetParametersWallJoint.
    /// </summary>
    private static void RewriteOriginWallsCorners(
      MapViewWallElement wall1,
      JointType jointType1,
      MapViewWallElement wall2,
      JointType jointType2)
    {
      global::System.Windows.Point checkCorner;
      global::System.Windows.Point otherCorner;
      switch (jointType1)
      {
        case JointType.Start:
          Shaper.GetWallCornersSide1(wall1, out checkCorner, out otherCorner);
          wall1.StartCorner1 = checkCorner;
          wall1.StartAdditionalCorner1 = new global::System.Windows.Point?();
          wall1.IsStrokedStartCorner1 = true;
          break;
        case JointType.End:
          Shaper.GetWallCornersSide2(wall1, out otherCorner, out checkCorner);
          wall1.EndCorner2 = checkCorner;
          wall1.EndAdditionalCorner2 = new global::System.Windows.Point?();
          wall1.IsStrokedEndCorner2 = true;
          break;
      }
      switch (jointType2)
      {
        case JointType.Start:
          Shaper.GetWallCornersSide2(wall2, out checkCorner, out otherCorner);
          wall2.StartCorner2 = checkCorner;
          wall2.StartAdditionalCorner2 = new global::System.Windows.Point?();
          wall2.IsStrokedStartCorner2 = true;
          break;
        case JointType.End:
          Shaper.GetWallCornersSide1(wall2, out otherCorner, out checkCorner);
          wall2.EndCorner1 = checkCorner;
          wall2.EndAdditionalCorner1 = new global::System.Windows.Point?();
          wall2.IsStrokedEndCorner1 = true;
          break;
      }
    }
    /// <summary>
    /// Lists each wall end in the joint with the angle, in degrees within [0, 360), of the
    /// direction in which it leaves the joint, sorted ascending. Walls whose Distance is not
    /// positive are left out. Because equal angles are dropped, Sort orders by angle alone and
    /// never has to compare the wall items.
    /// </summary>
    private static global::System.Collections.Generic.List<(double, MapViewWallElement, JointType)> GetAngleJoints(
      global::System.Collections.Generic.Dictionary<MapViewWallElement, JointType> joints)
    {
      global::System.Collections.Generic.List<(double, MapViewWallElement, JointType)> angleJoints = new global::System.Collections.Generic.List<(double, MapViewWallElement, JointType)>();
      foreach (global::System.Collections.Generic.KeyValuePair<MapViewWallElement, JointType> joint in joints)
      {
        if (joint.Key.Distance > 0.0)
        {
          double wallBend = joint.Key.Bend;
          // Same ±π nudge as in GetParametersWallJoint, so the arc centre is never computed from
          // exactly ±π.
          double bend = wallBend != global::System.Math.PI ? (wallBend != -global::System.Math.PI ? wallBend : wallBend + 0.002) : wallBend - 0.002;
          global::System.Windows.Vector direction;
          switch (joint.Value)
          {
            case JointType.Start:
              // A curved wall leaves the joint along its arc, so its direction points toward
              // MathShape.TangentPoint's result, with the bend negated at Start. A straight wall
              // points at its other end.
              if (bend != 0.0)
              {
                global::System.Windows.Point centerPointWallBend = Shaper.GetCenterPointWallBend(joint.Key.StartPoint, joint.Key.EndPoint, bend);
                direction = MathShape.TangentPoint(centerPointWallBend, -bend, joint.Key.StartPoint) - joint.Key.StartPoint;
                break;
              }
              direction = joint.Key.EndPoint - joint.Key.StartPoint;
              break;
            case JointType.End:
              if (bend != 0.0)
              {
                global::System.Windows.Point centerPointWallBend = Shaper.GetCenterPointWallBend(joint.Key.StartPoint, joint.Key.EndPoint, bend);
                direction = MathShape.TangentPoint(centerPointWallBend, bend, joint.Key.EndPoint) - joint.Key.EndPoint;
                break;
              }
              direction = joint.Key.StartPoint - joint.Key.EndPoint;
              break;
            default:
              direction = new global::System.Windows.Vector();
              break;
          }
          // AngleBetween measures from the direction to the positive x axis, in degrees from -180
          // to 180; adding 360 to negative values maps them into [0, 360).
          double angle = global::System.Windows.Vector.AngleBetween(direction, new global::System.Windows.Vector(1.0, 0.0));
          if (angle < 0.0)
            angle += 360.0;
          // Exact equality on doubles: when two walls leave in the same direction, only the first
          // one enumerated is kept.
          if (!angleJoints.Any<(double, MapViewWallElement, JointType)>((global::System.Func<(double, MapViewWallElement, JointType), bool>) (a => a.Item1 == angle)))
            angleJoints.Add((angle, joint.Key, joint.Value));
        }
      }
      angleJoints.Sort();
      return angleJoints;
    }
  }
}
