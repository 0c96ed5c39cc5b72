/*
 * Snaps a dragged wall point to auxiliary lines through other walls' ends, finds which wall end a
 * dragged point can join, tracks pressed modifier keys, moves the selection with the arrow keys,
 * and keeps and previews sets of wall joints. The snapping helpers share m_AuxiliaryVerticalLines
 * and m_AuxiliaryHorizontalLines: each snap records its coordinate there, and in straight mode the
 * check for one axis reads the first entry recorded for the other axis; within each pass the
 * vertical check runs first. The key handlers fill and empty m_PressedModifierKeys, which the
 * joint preview reads to decide whether a joined wall must keep a straight angle. An arrow key
 * press builds a snapshot of the selected walls in m_KeyWallConstructors; the snapshot is reused
 * while the same key repeats and is dropped on key up. Joint sets are kept in m_Joints, and the
 * preview topology copies them before it splits host walls.
 */
namespace LorlaTo.Controls.Planning;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

/// <summary>
/// Map view wall editing tool.
/// </summary>
public partial class MapViewWallTool : MapViewTool, IDisposable
{
    #region Methods as public override

    #region Methods as CheckPoint Wall

    /// <summary>
    /// Snaps checkPoint, which is passed by ref and may be moved by each successful check, first to
    /// the vertical and horizontal lines through otherPoint, then to the lines through the start
    /// and end of every wall except wall. Each axis stops searching once it has snapped, and the
    /// loop ends when both axes have. Returns true if either axis snapped, and the matched
    /// coordinates are left in the auxiliary line lists.
    /// </summary>
    private bool CheckAuciliaryLinesForPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> checkWallJoints, bool isStraight, bool isChangingOld, double wallAuxiliaryLineMagnet)
    {
        bool vertical = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, otherPoint.X, wallAuxiliaryLineMagnet);
        bool horizontal = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, otherPoint.Y, wallAuxiliaryLineMagnet);

        JointType jointType;
        foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            if (element is MapViewWallElement w && w != wall)
            {
                if (!vertical)
                {
                    // A wall end that checkWallJoints lists with this joint type is not used as a
                    // guide line; a null dictionary excludes no end.
                    if (checkWallJoints is null || !checkWallJoints.TryGetValue(w, out jointType) || jointType != JointType.Start)
                        vertical = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, w.StartPoint.X, wallAuxiliaryLineMagnet);
                    if (!vertical)
                    {
                        if (checkWallJoints is null || !checkWallJoints.TryGetValue(w, out jointType) || jointType != JointType.End)
                            vertical = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, w.EndPoint.X, wallAuxiliaryLineMagnet);
                    }
                }
                if (!horizontal)
                {
                    if (checkWallJoints is null || !checkWallJoints.TryGetValue(w, out jointType) || jointType != JointType.Start)
                        horizontal = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, w.StartPoint.Y, wallAuxiliaryLineMagnet);
                    if (!horizontal)
                    {
                        if (checkWallJoints is null || !checkWallJoints.TryGetValue(w, out jointType) || jointType != JointType.End)
                            horizontal = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, w.EndPoint.Y, wallAuxiliaryLineMagnet);
                    }
                }
                // Both axes have snapped, so the remaining walls are not scanned.
                if (vertical && horizontal)
                    break;
            }
        return vertical || horizontal;
    }

    /// <summary>
    /// A simpler snap with no partner point: compares checkPoint with the start and end of every
    /// wall, with no exclusions and no wall length check. right marks that X snapped to a vertical
    /// line, and left marks that Y snapped to a horizontal line. On each axis the first wall end
    /// within the magnet wins, in collection order, with start tried before end. Example:
    /// checkPoint (103, 50), magnet 5 and a wall starting at (100, 200) give |103 - 100| = 3, so X
    /// becomes 100 and 100 is recorded, while |50 - 200| = 150 leaves Y free.
    /// </summary>
    private bool CheckAuciliaryLinesForPoint(ref Point checkPoint, double wallAuxiliaryLineMagnet)
    {
        bool top = false, bottom = false;
        bool left = false, right = false;
        foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            if (element is MapViewWallElement w)
            {
                if (!right)
                {
                    if (Math.Abs(checkPoint.X - w.StartPoint.X) <= wallAuxiliaryLineMagnet)
                    {
                        m_AuxiliaryVerticalLines.Add(w.StartPoint.X);
                        checkPoint.X = w.StartPoint.X;
                        right = true;
                    }
                    if (!right)
                    {
                        if (Math.Abs(checkPoint.X - w.EndPoint.X) <= wallAuxiliaryLineMagnet)
                        {
                            m_AuxiliaryVerticalLines.Add(w.EndPoint.X);
                            checkPoint.X = w.EndPoint.X;
                            right = true;
                        }
                    }
                }
                if (!left)
                {
                    if (Math.Abs(checkPoint.Y - w.StartPoint.Y) <= wallAuxiliaryLineMagnet)
                    {
                        m_AuxiliaryHorizontalLines.Add(w.StartPoint.Y);
                        checkPoint.Y = w.StartPoint.Y;
                        left = true;
                    }
                    if (!left)
                    {
                        if (Math.Abs(checkPoint.Y - w.EndPoint.Y) <= wallAuxiliaryLineMagnet)
                        {
                            m_AuxiliaryHorizontalLines.Add(w.EndPoint.Y);
                            checkPoint.Y = w.EndPoint.Y;
                            left = true;
                        }
                    }
                }
                if (right && left)
                    break;
            }
        return right || left;
    }

    /// <summary>
    /// Проверка и привязка точки к ближайшей вертикальной вспомогательной линии тех стен, 
    /// которые ранее находились под указателем мыши. Расчет может вестись час при изменении старой точки или час при создании новой.
    /// (точка одна, otherPoint - вторая для расчета новой точки).
    /// </summary>
    /// <returns><c>True</c>, если вспомогательная линия найдена.</returns>
    private bool CheckValueToAuxiliaryVerticalLineForPoint(ref Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints, bool isStraight, bool isChangingOld, double checkValueX, double wallAuxiliaryLineMagnet)
    {
        bool found = false;
        // When an existing point is being changed, only a near match within 0.5 counts. The point
        // is not moved, and its own X is recorded as the line.
        if (isChangingOld)
        {
            if (Math.Abs(checkPoint.X - checkValueX) <= 0.5)
            {
                m_AuxiliaryVerticalLines.Add(checkPoint.X);
                found = true;
            }
        }
        else if (Math.Abs(checkPoint.X - checkValueX) <= wallAuxiliaryLineMagnet)
        {
            // Reached for a new point within the magnet of the line x = checkValueX.
            Point intersection;
            // Free drawing, or the point already lies on the line to three decimals: X moves and Y
            // is kept. Example: checkPoint (97.2, 40), checkValueX 100 and magnet 5 give (100,
            // 40). This is kept only if Shaper.CheckLengthWall accepts the wall from (100, 40) to
            // otherPoint against m_WallMinLength and the selected elements.
            if (!isStraight || Math.Round(checkPoint.X, 3) == Math.Round(checkValueX, 3))
            {
                intersection = new Point(checkValueX, checkPoint.Y);
                if (Shaper.CheckLengthWall(intersection, otherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                {
                    m_AuxiliaryVerticalLines.Add(checkValueX);
                    checkPoint.X = checkValueX;
                    found = true;
                }
            }
            else
            {
                // In straight mode, shifting X alone would change the wall's direction, so the
                // point is moved instead to the point MathShape.IntersectionTwoLine returns for
                // the drag line otherPoint–checkPoint and the vertical line built from
                // (checkValueX, 0) and (checkValueX, 1). A recorded horizontal line must match the
                // intersection's Y, so an earlier horizontal snap is not moved off.
                intersection = MathShape.IntersectionTwoLine(otherPoint, checkPoint, new Point(checkValueX, 0), new Point(checkValueX, 1));
                //< Проверка пересечения указателя с линией. Если найдена, то дополнительные проверки.
                if (MathShape.LengthLine(checkPoint, intersection) <= wallAuxiliaryLineMagnet)
                {
                    //< Приравниваем к вспомогательной линии.
                    //< Проверка, есть ли горизонтальные вспомогательные линии, 
                    //< которые совпадают или нет с вертикальной вспомогательной линией.
                    if (m_AuxiliaryHorizontalLines.Count == 0 || Math.Round(intersection.Y, 3) == Math.Round(m_AuxiliaryHorizontalLines.First(), 3))
                    {
                        if (Shaper.CheckLengthWall(intersection, otherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                        {
                            m_AuxiliaryVerticalLines.Add(intersection.X);
                            // The whole point is replaced, so X and Y both change along the drag
                            // line.
                            checkPoint = intersection;
                            found = true;
                        }
                    }
                }
            }
        }
        // On every path that returns false, checkPoint is unchanged.
        return found;
    }

    /// <summary>
    /// Проверка и привязка точки к ближайшей горизонтальной вспомогательной линии тех стен, 
    /// которые ранее находились под указателем мыши. Расчет может вестись час при изменении старой точки или час при создании новой.
    /// (точка одна, otherPoint - вторая для расчета новой точки).
    /// </summary>
    private bool CheckValueToAuxiliaryHorizontalLineForPoint(ref Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints, bool isStraight, bool isChangingOld, double checkValueY, double wallAuxiliaryLineMagnet)
    {
        // Mirrors the vertical check with the axes swapped: a fixed 0.5 tolerance when changing an
        // existing point, a Y-only snap in free drawing, and in straight mode an intersection with
        // the horizontal line y = checkValueY.
        bool found = false;
        if (isChangingOld)
        {
            if (Math.Abs(checkPoint.Y - checkValueY) <= 0.5)
            {
                m_AuxiliaryHorizontalLines.Add(checkPoint.Y);
                found = true;
            }
        }
        else if (Math.Abs(checkPoint.Y - checkValueY) <= wallAuxiliaryLineMagnet)
        {
            Point intersection;
            if (!isStraight || Math.Round(checkPoint.Y, 3) == Math.Round(checkValueY, 3))
            {
                intersection = new Point(checkPoint.X, checkValueY);
                if (Shaper.CheckLengthWall(intersection, otherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                {
                    m_AuxiliaryHorizontalLines.Add(checkValueY);
                    checkPoint.Y = checkValueY;
                    found = true;
                }
            }
            else
            {
                // Here the guard compares intersection.X with the first recorded vertical line.
                // Because the vertical check runs first, a vertical snap made earlier in the same
                // pass is kept.
                intersection = MathShape.IntersectionTwoLine(otherPoint, checkPoint, new Point(0, checkValueY), new Point(1, checkValueY));
                //< Проверка пересечения указателя с линией. Если найдена, то дополнительные проверки.
                if (MathShape.LengthLine(checkPoint, intersection) <= wallAuxiliaryLineMagnet)
                {
                    //< Приравниваем к вспомогательной линии.
                    //< Есть ли вертикальные вспомогательные линии, которые совпадают или нет с горизонтальной вспомогательной линией.
                    if (m_AuxiliaryVerticalLines.Count == 0 || Math.Round(intersection.X, 3) == Math.Round(m_AuxiliaryVerticalLines.First(), 3))
                    {
                        if (Shaper.CheckLengthWall(intersection, otherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                        {
                            m_AuxiliaryHorizontalLines.Add(intersection.Y);
                            checkPoint = intersection;
                            found = true;
                        }
                    }
                }
            }
        }
        return found;
    }

    #region Preview

    /// <summary>
    /// Looks for an end of another wall that the dragged point can join. Walls of type Wall, Door
    /// or Window are scanned in collection order, each wall's start before its end, and the first
    /// acceptable end wins; null means none was found. An end qualifies when IsWallFullyCoveredBy
    /// returns false for the pair, its magnet area contains targetCheckPoint, m_Joints has no joint
    /// between that end and selectWall, and the wall from that end to originOtherPoint passes
    /// Shaper.CheckLengthWall.
    /// </summary>
    private PreviewWallJoint GetPreviewWallJointForDraggingOnePoint(Point targetCheckPoint, Point originOtherPoint, MapViewWallElement selectWall, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, PreviewWallJoint otherPreviewWallJoint)
    {
        PreviewWallJoint previewWallJoint = null;
        foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            if (element is MapViewWallElement w && w != selectWall)
            {
                if (w.Type == WallElementType.Wall || w.Type == WallElementType.Door || w.Type == WallElementType.Window)
                {
                    bool containsWall = IsWallFullyCoveredBy(w, selectWall);
                    if (!containsWall && w.ContainsStartPointMagnet(targetCheckPoint) && !m_Joints.ContainsJoints(w, JointType.Start, selectWall) && Shaper.CheckLengthWall(w.StartPoint, originOtherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                    {
                        // Если мы в режиме рисования прямой стены с зажатым шифт, то проверяем угол наклона у стен к которым можно присоединиться 2 точками.
                        // иначе просто присоединяем стену.
                        if ((m_IsDrawStraightWallWithoutShift ? m_PressedModifierKeys.Contains(ModifierKeys.Shift) : !m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            || MathShape.CheckingStraightWall(MathShape.AngleAxisX(w.StartPoint, originOtherPoint)))
                        {
                            // Reached when the Shift state frees the angle (Shift held with
                            // m_IsDrawStraightWallWithoutShift set, or Shift not held without it),
                            // or when the angle from this end to originOtherPoint passes
                            // MathShape.CheckingStraightWall.
                            previewWallJoint = new PreviewWallJoint(w, JointType.Start, selectWall);
                            break;
                        }
                    }
                    if (!containsWall && w.ContainsEndPointMagnet(targetCheckPoint) && !m_Joints.ContainsJoints(w, JointType.End, selectWall) && Shaper.CheckLengthWall(w.EndPoint, originOtherPoint, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
                    {
                        // Если мы в режиме рисования прямой стены с зажатым шифт, то проверяем угол наклона у стен к которым можно присоединиться 2 точками.
                        // иначе просто присоединяем стену.
                        if ((m_IsDrawStraightWallWithoutShift ? m_PressedModifierKeys.Contains(ModifierKeys.Shift) : !m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            || MathShape.CheckingStraightWall(MathShape.AngleAxisX(w.EndPoint, originOtherPoint)))
                        {
                            previewWallJoint = new PreviewWallJoint(w, JointType.End, selectWall);
                            break;
                        }
                    }
                }
            }
        return previewWallJoint;
    }

    #endregion

    #region Keys

    /// <summary>
    /// Обработка событий при нажатии на клавиши клавиатуры.
    /// </summary>
    /// <param name="navigator">Навигатор.</param>
    /// <param name="key">Клавиша.</param>
    /// <param name="modifiers">Модификаторы.</param>
    /// <returns>Результат обработки.</returns>
    public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
    {
        // The argument checks run before the disposed check, so a disposed tool still throws
        // ParameterException for a null navigator or an undefined key.
        if (navigator is null)
            throw new ParameterException("navigator", navigator, null);

        if (!Enum.IsDefined(typeof(Key), key))
            throw new ParameterException("key", key, null);

        var result = false;
        // A disposed tool handles no key and returns false.
        if (!m_IsDisposed)
        {
            switch (key)
            {
                case Key.Up:
                case Key.Down:
                case Key.Left:
                case Key.Right:
                    // Arrow keys move the selection, and their result comes from
                    // KeyboardLocationWalls.
                    result = KeyboardLocationWalls(navigator, key);

                    break;

                case Key.RightCtrl:
                case Key.LeftCtrl:
                    // Key repeat raises more key-down events; a modifier that is already recorded
                    // returns false and is not added twice.
                    if (m_PressedModifierKeys.Contains(ModifierKeys.Control))
                        break;
                    m_PressedModifierKeys.Add(ModifierKeys.Control);
                    result = true;
                    break;

                case Key.LeftShift:
                case Key.RightShift:
                    if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        break;
                    m_PressedModifierKeys.Add(ModifierKeys.Shift);
                    // The joint preview reads Shift, so a hovered wall is redrawn at once.
                    if (m_HoveredWallElement != null)
                        RaiseInvalidatedEvent();
                    result = true;
                    break;

                case Key.LeftAlt:
                case Key.RightAlt:
                // WPF reports Alt as Key.System, so Key.System counts as Alt here only when the
                // modifiers are exactly Alt.
                case Key.System when modifiers == ModifierKeys.Alt:
                    if (m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                        break;
                    m_PressedModifierKeys.Add(ModifierKeys.Alt);
                    result = true;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Обработка событий при освобождении клавиш клавиатуры.
    /// </summary>
    /// <param name="navigator">Навигатор.</param>
    /// <param name="key">Клавиша.</param>
    /// <param name="modifiers">Модификаторы.</param>
    /// <returns>Результат обработки.</returns>
    public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
    {
        if (navigator is null)
            throw new ParameterException("navigator", navigator, null);

        if (!Enum.IsDefined(typeof(Key), key))
            throw new ParameterException("key", key, null);

        var result = false;
        if (!m_IsDisposed)
        {
            switch (key)
            {
                case Key.Up:
                case Key.Down:
                case Key.Left:
                case Key.Right:
                    // Dropping the snapshot makes the next arrow press capture the walls' current
                    // positions.
                    m_KeyWallConstructors = null;
                    break;

                case Key.RightCtrl:
                case Key.LeftCtrl:
                    // Releasing a modifier that was never recorded is ignored and returns false.
                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Control))
                        break;
                    m_PressedModifierKeys.Remove(ModifierKeys.Control);
                    result = true;
                    break;

                case Key.RightShift:
                case Key.LeftShift:
                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        break;
                    m_PressedModifierKeys.Remove(ModifierKeys.Shift);
                    // The hovered wall is redrawn because the joint preview reads Shift.
                    if (m_HoveredWallElement != null)
                        RaiseInvalidatedEvent();
                    break;

                case Key.LeftAlt:
                case Key.RightAlt:
                // A Key.System release clears Alt whenever Alt was recorded, whatever the
                // modifiers are.
                case Key.System:
                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                        break;
                    m_PressedModifierKeys.Remove(ModifierKeys.Alt);
                    result = true;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Выделяет все элементы, находящиеся на карте.
    /// </summary>
    public void SelectAllWallElements()
    {
        // Adds every wall element that is not yet selected, so calling this again adds no
        // duplicates; non-wall elements in the walls collection are left out.
        m_GroupSelectedElement.Aggregation.Elements.AddRange(m_PlanningElement.Walls.Elements.Where(o => o is MapViewWallElement && !m_GroupSelectedElement.Aggregation.Elements.Contains(o)));
        RaiseInvalidatedEvent();
    }

    /// <summary>
    /// Обработка клавиши отвечающих за расположение стен.
    /// </summary>
    /// <param name="key">Клавиша.</param>
    /// <returns>Результат работы.</returns>
    private bool KeyboardLocationWalls(MapViewNavigator navigator, Key key)
    {
        var result = false;

        // One unit per key press. The clamp below compares it with the navigator's origin
        // rectangle, and group moves divide the resulting vector by navigator.Scale.
        var step = 1.0;

        // Arrows are handled only in Move mode with at least one element selected; in every other
        // case the result is false.
        if (m_WallToolModeType == MapViewWallToolModeType.Move)
        {
            if (0 < m_GroupSelectedElement.Count)
            {
                // The snapshot is rebuilt on the first press or when a different arrow key is
                // pressed. While one key repeats, the same constructors, which hold each wall's
                // start and end from that first press, are passed to every move. Dictionary.Add
                // throws if two selected walls share an Id.
                if (m_KeyWallConstructors is null || m_KeyWallConstructors.Value.Item1 != key)
                {
                    Dictionary<int, WallConstructor> constructors = new Dictionary<int, WallConstructor>();
                    foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
                        if (element is MapViewWallElement w)
                        {
                            WallConstructor constructor = new WallConstructor(w.StartPoint, w.EndPoint, WallTransformType.None);
                            constructors.Add(w.Id, constructor);
                        }
                    m_KeyWallConstructors = (key, constructors);
                }

                var originRectangle = navigator.OriginRectangle;
                var groupBounds = m_GroupSelectedElement.Bounds;

                // Each step is clamped to the navigator's origin rectangle: if a full step would
                // push the group's bounds past the edge, only the remaining distance is used.
                // Example: rectangle Top 0, group Top 0.4 and Up give 0 > -0.6, so the vector is
                // (0, -0.4); with the group's Top already at 0 it is (0, 0).
                var currentStep = key switch
                {
                    Key.Up => (originRectangle.Top > groupBounds.Top - step)
                        ? new Vector(x: 0, y: originRectangle.Top - groupBounds.Top)
                        : new Vector(x: 0, y: -step),

                    Key.Down => (originRectangle.Bottom < groupBounds.Bottom + step)
                        ? new Vector(x: 0, y: originRectangle.Bottom - groupBounds.Bottom)
                        : new Vector(x: 0, y: step),

                    Key.Left => (originRectangle.Left > groupBounds.Left - step)
                        ? new Vector(x: originRectangle.Left - groupBounds.Left, y: 0)
                        : new Vector(x: -step, y: 0),

                    Key.Right => (originRectangle.Right < groupBounds.Right + step)
                        ? new Vector(x: originRectangle.Right - groupBounds.Right, y: 0)
                        : new Vector(x: step, y: 0),

                    _ => new Vector(x: 0, y: 0)
                };
                // A zero vector moves nothing and raises no completion event, but the key still
                // counts as handled.
                if (currentStep != new Vector(x: 0, y: 0))
                {
                    // Several elements move together through MoveElements, which gets the scaled
                    // step, the snapshot, the origin rectangle and m_Joints.
                    if (1 < m_GroupSelectedElement.Count)
                        m_GroupSelectedElement.MoveElements(m_KeyWallConstructors.Value.Item2, currentStep / navigator.Scale, currentStep / navigator.Scale, navigator.OriginRectangle, m_WallMinLength, m_Joints);
                    else
                    {
                        // A single wall moves through DragContinueLocationWallElement with the
                        // unscaled step and its snapshot constructor. If that element is not a
                        // wall or has no snapshot entry, nothing moves, but the completion event
                        // below still fires.
                        if (m_GroupSelectedElement.Aggregation.Elements.FirstOrDefault() is MapViewWallElement selectWall && m_KeyWallConstructors.Value.Item2.TryGetValue(selectWall.Id, out var wallConstructor))
                            DragContinueLocationWallElement(navigator, currentStep, selectWall, wallConstructor);
                    }
                    OnMoveWallsCompleted(EventArgs.Empty);
                }
                result = true;
            }
        }
        return result;
    }

    #endregion

    #region MapJoints

    /// <summary>
    /// Добавляем набор стен которые нужно зафиксировать между собой.
    /// </summary>
    /// <param name="joints">Набор стен для фиксации.</param>
    public void AddWallJoints(Dictionary<MapViewWallElement, JointType> joints)
    {
        // Throws ObjectDisposedException after disposal.
        if (m_IsDisposed)
            throw new System.ObjectDisposedException("Object was disposed.");

        // A null set, or one that m_Joints.WallJoints already contains, is ignored. A set with
        // fewer than two entries is also dropped without a redraw.
        if (joints != null && !m_Joints.WallJoints.Contains(joints))
        {
            if (joints.Count > 1)
            {
                m_Joints.WallJoints.Add(joints);
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Удаляем набор стен которые нужно зафиксировать между собой.
    /// </summary>
    /// <param name="joints">Набор стен для фиксации.</param>
    public void RemoveWallJoints(Dictionary<MapViewWallElement, JointType> joints)
    {
        if (m_IsDisposed)
            throw new System.ObjectDisposedException("Object was disposed.");

        // The set is removed and the view redrawn only when m_Joints.WallJoints contains it.
        if (joints != null && m_Joints.WallJoints.Contains(joints))
        {
            m_Joints.WallJoints.Remove(joints);
            RaiseInvalidatedEvent();
        }
    }
    private bool HasPreviewWallTopology()
    {
        // True only when exactly one element is selected and it is a Wall, Door or Window.
        // BuildPreviewWallTopology casts the first selected element to MapViewWallElement, which
        // throws InvalidCastException for any other element type.
        if (m_GroupSelectedElement.Count == 1 && m_GroupSelectedElement.Aggregation.Elements.FirstOrDefault() is MapViewWallElement w)
            switch (w.Type)
            {
                case WallElementType.Wall:
                case WallElementType.Door:
                case WallElementType.Window:
                    return true;
            }
        return false;
    }
    /// <summary>
    /// Builds preview joint sets for the single dragged wall against the separation walls held in
    /// m_StartSeparationWallElement and m_EndSeparationWallElement. The split helpers receive
    /// elements and previewJoints, a middle wall may be inserted into elements, and every new host
    /// piece is appended to separationSegments, so both lists come back changed. The order is: copy
    /// the stored sets, split the hosts, join the dragged ends to the pieces, add the pending
    /// preview joints, and finally split the dragged wall.
    /// </summary>
    private List<Dictionary<MapViewWallElement, JointType>> BuildPreviewWallTopology(List<MapViewElement> elements, List<MapViewWallElement> separationSegments)
    {
        MapViewWallElement draggedWall = (MapViewWallElement)m_GroupSelectedElement.Aggregation.Elements.First();
        Dictionary<MapViewWallElement, (MapViewWallElement, MapViewWallElement)> splitSeparationSegments = new Dictionary<MapViewWallElement, (MapViewWallElement, MapViewWallElement)>();
        MapViewWallJoints previewJoints = new MapViewWallJoints();
        // Each stored set is copied into a new dictionary, so the preview list and its
        // dictionaries are separate from m_Joints, while the wall objects are shared.
        foreach (Dictionary<MapViewWallElement, JointType> joints in m_Joints.WallJoints)
            previewJoints.WallJoints.Add(new Dictionary<MapViewWallElement, JointType>(joints));
        // Both ends rest on the same host, so that host is cut at both ends of the dragged wall.
        if (m_StartSeparationWallElement != null && m_StartSeparationWallElement == m_EndSeparationWallElement)
        {
            // Arc host: the dragged end with the smaller absolute bend angle from the host's start
            // becomes the first cut. Example: angles of 20 and 70 make the dragged start the first
            // cut, while 70 and 20 swap the roles.
            if (m_StartSeparationWallElement.Bend != 0)
            {
                double angleStart = Math.Abs(Shaper.GetArcSegmentBend(m_StartSeparationWallElement.StartPoint, draggedWall.StartPoint,
                                                m_StartSeparationWallElement.StartPoint, m_StartSeparationWallElement.EndPoint, m_StartSeparationWallElement.Bend));
                double angleEnd = Math.Abs(Shaper.GetArcSegmentBend(m_StartSeparationWallElement.StartPoint, draggedWall.EndPoint,
                                                m_StartSeparationWallElement.StartPoint, m_StartSeparationWallElement.EndPoint, m_StartSeparationWallElement.Bend));
                Point startPoint, endPoint;
                JointType startJoint, endJoint;
                if (angleStart <= angleEnd)
                {
                    startPoint = draggedWall.StartPoint;
                    startJoint = JointType.Start;
                    endPoint = draggedWall.EndPoint;
                    endJoint = JointType.End;
                }
                else
                {
                    startPoint = draggedWall.EndPoint;
                    startJoint = JointType.End;
                    endPoint = draggedWall.StartPoint;
                    endJoint = JointType.Start;
                }
                // The arc split returns three pieces. The dragged wall joins Item1 at its first
                // cut and Item3 at its second. Item2 is joined to both dragged ends and listed as
                // a separation segment, while the pair recorded for the host is Item1 and Item3.
                var splitHosts = SplitArcHostAtTwoPointsForPreview(elements, previewJoints, m_StartSeparationWallElement, startPoint, endPoint);
                splitSeparationSegments.Add(m_StartSeparationWallElement, (splitHosts.Item1, splitHosts.Item3));
                previewJoints.AddJoint(draggedWall, startJoint, splitHosts.Item1, JointType.End);
                previewJoints.AddJoint(draggedWall, endJoint, splitHosts.Item3, JointType.Start);
                previewJoints.AddJoint(splitHosts.Item2, JointType.Start, draggedWall, startJoint);
                previewJoints.AddJoint(splitHosts.Item2, JointType.End, draggedWall, endJoint);
                separationSegments.Add(splitHosts.Item2);
            }
            else
            {
                Point draggedWallStartPoint, draggedWallEndPoint;
                JointType draggedJointStart, draggedJointEnd;
                // Straight host: if MathShape.IsContainsLinePoint places the dragged start on the
                // segment from the host's start to the dragged end, the dragged start is the first
                // cut; otherwise the two ends swap.
                if (MathShape.IsContainsLinePoint(m_StartSeparationWallElement.StartPoint, draggedWall.EndPoint, draggedWall.StartPoint))
                {
                    draggedWallStartPoint = draggedWall.StartPoint;
                    draggedJointStart = JointType.Start;
                    draggedWallEndPoint = draggedWall.EndPoint;
                    draggedJointEnd = JointType.End;
                }
                else
                {
                    draggedWallStartPoint = draggedWall.EndPoint;
                    draggedJointStart = JointType.End;
                    draggedWallEndPoint = draggedWall.StartPoint;
                    draggedJointEnd = JointType.Start;
                }
                // The dragged wall joins Item1's end at its first cut and Item2's start at its
                // second.
                var splitHosts = SplitSeparationWallForPreview(elements, previewJoints, m_StartSeparationWallElement, draggedWallStartPoint, draggedWallEndPoint);
                splitSeparationSegments.Add(m_StartSeparationWallElement, splitHosts);
                previewJoints.AddJoint(draggedWall, draggedJointStart, splitHosts.Item1, JointType.End);
                previewJoints.AddJoint(draggedWall, draggedJointEnd, splitHosts.Item2, JointType.Start);
                // For a bent dragged wall, a copy of the host spanning the two cut points is
                // inserted before Item2 in elements, listed as a separation segment and joined to
                // both dragged ends.
                if (draggedWall.Bend != 0)
                {
                    MapViewWallElement middleWall = new MapViewWallElement(m_StartSeparationWallElement, -1);
                    middleWall.StartPoint = draggedWallStartPoint;
                    middleWall.EndPoint = draggedWallEndPoint;
                    int index = elements.IndexOf(splitHosts.Item2);
                    elements.Insert(index, middleWall);
                    separationSegments.Add(middleWall);
                    previewJoints.AddJoint(middleWall, JointType.Start, draggedWall, draggedJointStart);
                    previewJoints.AddJoint(middleWall, JointType.End, draggedWall, draggedJointEnd);
                }
            }
        }
        else
        {
            // Different hosts, or a host at only one end: each host is cut at the single dragged
            // end that rests on it, by passing that point as both cut points. The two halves are
            // joined to each other at the cut, and the dragged end is joined to Item1's end.
            if (m_StartSeparationWallElement != null)
            {
                var splitHosts = SplitSeparationWallForPreview(elements, previewJoints, m_StartSeparationWallElement, draggedWall.StartPoint, draggedWall.StartPoint);
                splitSeparationSegments.Add(m_StartSeparationWallElement, splitHosts);
                previewJoints.AddJoint(splitHosts.Item1, JointType.End, splitHosts.Item2, JointType.Start);
                previewJoints.AddJoint(draggedWall, JointType.Start, splitHosts.Item1, JointType.End);
            }
            if (m_EndSeparationWallElement != null)
            {
                var splitHosts = SplitSeparationWallForPreview(elements, previewJoints, m_EndSeparationWallElement, draggedWall.EndPoint, draggedWall.EndPoint);
                splitSeparationSegments.Add(m_EndSeparationWallElement, splitHosts);
                previewJoints.AddJoint(splitHosts.Item1, JointType.End, splitHosts.Item2, JointType.Start);
                previewJoints.AddJoint(draggedWall, JointType.End, splitHosts.Item1, JointType.End);
            }
        }
        // Every pair of host pieces recorded above is appended as separation segments, after the
        // middle pieces that were added earlier.
        foreach (KeyValuePair<MapViewWallElement, (MapViewWallElement, MapViewWallElement)> split in splitSeparationSegments)
        {
            separationSegments.Add(split.Value.Item1);
            separationSegments.Add(split.Value.Item2);
        }
        // The pending preview joints for each end are added only after the splits and receive
        // splitSeparationSegments, because the host pieces exist only from this point.
        AddPreviewJointToTopology(previewJoints, splitSeparationSegments, draggedWall, JointType.Start, m_Joints.StartPreviewWallJoint);
        AddPreviewJointToTopology(previewJoints, splitSeparationSegments, draggedWall, JointType.End, m_Joints.EndPreviewWallJoint);
        // The dragged wall is split last, against the completed preview joints and the updated
        // elements.
        SplitDraggedWallForPreview(elements, previewJoints, draggedWall);
        return previewJoints.WallJoints;
    }
    #endregion
    #endregion
    #endregion
}
