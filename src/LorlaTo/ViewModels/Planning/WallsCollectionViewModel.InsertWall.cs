/*
 * Splits a straight wall at the span where another wall is inserted along it, and collects the
 * undo/redo commands that rename, shorten, copy and rejoin walls; a curved separation wall goes to
 * InsertWallIntoArc instead. InsertWall first checks that both ends of the inserted element lie on
 * the separation element. It then cuts the separation wall back to the nearer cut point and adds a
 * copied wall for the rest, plus a middle segment when the inserted wall is bent. Finally it joins
 * the pieces to the inserted wall's ends and moves the separation wall's far-end joint to the last
 * piece. The separation-point helpers treat points that are equal after rounding to three decimals
 * as one key, finding them by a linear scan.
 */
namespace LorlaTo.ViewModels.Planning;

using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using Core.Data.Planning;
using Core.Heatmaps.Shapes;
using Controls.Planning;
using Controls;
using static Base.Helpers.Constraints;

public partial class WallsCollectionViewModel: ViewModel, IDisposable {
    #region Methods

    #region Private Methods

    /// <summary>
    /// Compares each coordinate only after Math.Round to the given number of decimals, so tiny
    /// floating-point drift is ignored. Values on opposite sides of a rounding boundary still
    /// differ: with 3 digits, 0.0004 and 0.0006 round to 0.000 and 0.001.
    /// </summary>
    private bool IsEqualPoints(Point p1, Point p2, int digits) {
        return Math.Round(p1.X, digits) == Math.Round(p2.X, digits) &&
               Math.Round(p1.Y, digits) == Math.Round(p2.Y, digits);
    }

    private bool ContainsSeparationPoint(
      Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints,
      Point point) {

        return TryGetSeparationPointEntry(separationPoints, point, out _, out _);
    }

    /// <summary>
    /// Dictionary hashing would need exact Point equality, so this scans every entry and returns
    /// the first key that matches within three decimals. On a match it outputs the stored key,
    /// which may differ slightly from the point asked for. When nothing matches it returns false
    /// and both outputs are default.
    /// </summary>
    private bool TryGetSeparationPointEntry(
      Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints,
      Point point,
      out Point existingKey,
      out (Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2) existingValue) {

        var contains = false;
        existingKey = default;
        existingValue = default;

        foreach(var pair in separationPoints) {
            if(IsEqualPoints(pair.Key, point, 3)) {
                existingKey = pair.Key;
                existingValue = pair.Value;
                contains = true;
                break;
            }
        }

        return contains;
    }

    /// <summary>
    /// When a near-equal key already exists, the stored first joint set is kept and the passed
    /// joints1 is ignored; only the second sets are merged. Otherwise the point is added with both
    /// sets as given.
    /// </summary>
    private void AddOrMergeSeparationPoint(
      Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints,
      Point point,
      Dictionary<Wall, int> joints1,
      Dictionary<Wall, int> joints2) {

        if(TryGetSeparationPointEntry(separationPoints, point, out var existingKey,
            out var existingValue)) {

            // Merges into a copy, so the dictionary already stored in the entry is not changed in
            // place. Example: stored {A:1} merged with joints2 {A:2, B:1} gives {A:2, B:1},
            // because later values overwrite.
            var separationPointObjects = existingValue.Item2.ToDictionary(
                keySelector: o => o.Key,
                elementSelector: o => o.Value);

            foreach(var joint2 in joints2) {
                separationPointObjects[joint2.Key] = joint2.Value;

            }

            // Writes back under the existing key so that a second, near-duplicate key is never
            // created.
            separationPoints[existingKey] = (existingValue.Item1, separationPointObjects);
            return;
        }

        separationPoints.Add(point, (joints1, joints2));
    }

    /// <summary>
    /// Builds the commands and returns them. The null checks cover the two elements and the
    /// inserted wall, but not the points. When the separation element has no wall data, or the
    /// inserted element does not lie on it, the returned list is empty.
    /// </summary>
    private List<IUndoRedoElement> InsertWall(Wall insertion, MapViewWallElement insertionElement, Point begin,
      Point end, MapViewWallElement separationElement) {
        if(insertion == null) {
            throw new ParameterException(nameof(insertion), insertion);
        }

        if(insertionElement == null) {
            throw new ParameterException(nameof(insertionElement), insertionElement);
        }

        if(separationElement == null) {
            throw new ParameterException(nameof(separationElement), separationElement);
        }

        var commands = new List<IUndoRedoElement>();
        if(m_Parent.TryGetValueWallData(separationElement, out var separation)) {
            // A non-zero Bend marks a curved separation wall, which has its own splitting routine.
            if(separation.Bend != 0) {
                commands.AddRange(InsertWallIntoArc(insertion, begin, end, separation, separationElement));
            } else {
                // Both ends of the inserted element must lie on the separation segment; otherwise
                // nothing is split.
                if(MathShape.IsContainsLinePoint(separationElement.StartPoint, separationElement.EndPoint,
                    insertionElement.StartPoint) && MathShape.IsContainsLinePoint(separationElement.StartPoint,
                    separationElement.EndPoint, insertionElement.EndPoint)) {
                    Wall firstSeparationWall;
                    Wall secondSeparationWall;
                    Dictionary<Wall, int> separationStartWallJoint;
                    Dictionary<Wall, int> separationEndWallJoint;
                    Dictionary<Wall, int> startWallJoint;
                    Dictionary<Wall, int> endWallJoint;

                    var isBend = insertion.Bend != 0.0;
                    // Names are collected up front and grown as each name is revised, so the
                    // separation wall and every copy get names that clash neither with existing
                    // walls nor with each other.
                    var names = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();
                    var separationWallName =Naming.Revise(separation.Name, names);
                    commands.Add(UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.Name), separationWallName));
                    names.Add(separationWallName);
                    // The copy takes its Id from one above the larger of the current maximum wall
                    // Id and the inserted wall's Id. Example: a maximum of 7 and insertion.Id of 9
                    // give 10.
                    firstSeparationWall =
                      new Wall(
                        m_Parent.Prototype,
                        separation,
                        Math.Max(GetMaxIdWalls(), insertion.Id) + 1);
                    firstSeparationWall.Name = Naming.Revise(firstSeparationWall.Name, names);
                    names.Add(firstSeparationWall.Name);
                    commands.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, firstSeparationWall));
                    // True when the inserted start lies between the separation start and the
                    // inserted end, meaning both walls run the same way. The separation wall then
                    // ends at begin and the remainder starts at end. The else branch mirrors this
                    // with begin and end and the inserted ends 2 and 1 swapped.
                    if(MathShape.IsContainsLinePoint(separationElement.StartPoint, insertionElement.EndPoint, insertionElement.StartPoint)) {
                        if(separation.End != begin) {
                            commands.Add(UndoRedoElementHelper.ChangingWallProperty(separation, "End", begin));
                        }
                        // In these joint dictionaries, endpoint index 1 pairs with a wall's Begin
                        // and 2 with its End, as the property changes next to them show.
                        endWallJoint = new Dictionary<Wall, int> { { separation, 2 } };

                        // For a bent insertion, the copied wall also starts at the cut, so the
                        // separation end is joined to the copy's start, and the copy's start is
                        // included in the joint with the inserted wall.
                        if(isBend) {
                            separationStartWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 1 } };
                            commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                              (separationStartWallJoint, endWallJoint)));
                            // Copied before adding, so the dictionary already handed to the
                            // previous command is not changed.
                            endWallJoint = endWallJoint.ToDictionary(o => o.Key, o => o.Value);
                            endWallJoint.Add(firstSeparationWall, 1);
                        }

                        // Reuses the inserted wall's existing joint at this end when there is one,
                        // copied, so other walls already meeting there stay connected.
                        startWallJoint =
                          m_Parent.Prototype.TryGetWallJoint(insertion, 1, out var joints)
                            ? joints.ToDictionary(o => o.Key, o => o.Value)
                            : new Dictionary<Wall, int> { { insertion, 1 } };
                        commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                        // A bent insertion needs two copies: the first spans begin to end under
                        // the inserted wall, and the second continues from end. The second Id is
                        // computed as for the first; with the numbers above it would be 11 if the
                        // maximum is still 7.
                        if(isBend) {
                            secondSeparationWall =
                              new Wall(
                                m_Parent.Prototype,
                                separation,
                                 Math.Max(GetMaxIdWalls(), firstSeparationWall.Id) + 1);
                            secondSeparationWall.Name = Naming.Revise(secondSeparationWall.Name, names);
                            commands.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, secondSeparationWall));
                            firstSeparationWall.Begin = begin;
                            firstSeparationWall.End = end;
                            secondSeparationWall.Begin = end;
                            startWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 2 } };
                            endWallJoint = new Dictionary<Wall, int> { { secondSeparationWall, 1 } };
                            commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                              (startWallJoint, endWallJoint)));
                            endWallJoint = new Dictionary<Wall, int>
                              { { firstSeparationWall, 2 }, { secondSeparationWall, 1 } };
                            // From here on firstSeparationWall means the tail piece. The final
                            // block below hands the separation wall's far-end joint to that tail
                            // piece.
                            firstSeparationWall = secondSeparationWall;
                        } else {
                            // Without a bend the single copy becomes the tail, starting where the
                            // inserted wall ends.
                            firstSeparationWall.Begin = end;
                            endWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 1 } };
                        }

                        startWallJoint =
                          m_Parent.Prototype.TryGetWallJoint(insertion, 2, out joints)
                            ? joints.ToDictionary(o => o.Key, o => o.Value)
                            : new Dictionary<Wall, int> { { insertion, 2 } };
                        commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                    } else {
                        // Skips the property command when the separation wall already ends at the
                        // cut point.
                        if(separation.End != end) {
                            commands.Add(UndoRedoElementHelper.ChangingWallProperty(separation, "End", end));
                        }

                        endWallJoint = new Dictionary<Wall, int> { { separation, 2 } };

                        if(isBend) {
                            separationStartWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 1 } };
                            commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                              (separationStartWallJoint, endWallJoint)));
                            endWallJoint = endWallJoint.ToDictionary(o => o.Key, o => o.Value);
                            endWallJoint.Add(firstSeparationWall, 1);
                        }

                        startWallJoint =
                          m_Parent.Prototype.TryGetWallJoint(insertion, 2, out var joints)
                            ? joints.ToDictionary(o => o.Key, o => o.Value)
                            : new Dictionary<Wall, int> { { insertion, 2 } };
                        commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                        if(isBend) {
                            secondSeparationWall =
                              new Wall(
                                m_Parent.Prototype,
                                separation,
                                 Math.Max(GetMaxIdWalls(), firstSeparationWall.Id) + 1);
                            secondSeparationWall.Name = Naming.Revise(secondSeparationWall.Name, names);
                            commands.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, secondSeparationWall));
                            firstSeparationWall.Begin = end;
                            firstSeparationWall.End = begin;
                            secondSeparationWall.Begin = begin;
                            startWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 2 } };
                            endWallJoint = new Dictionary<Wall, int> { { secondSeparationWall, 1 } };
                            commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                              (startWallJoint, endWallJoint)));
                            endWallJoint = new Dictionary<Wall, int>
                              { { firstSeparationWall, 2 }, { secondSeparationWall, 1 } };
                            firstSeparationWall = secondSeparationWall;
                        } else {
                            firstSeparationWall.Begin = begin;
                            endWallJoint = new Dictionary<Wall, int> { { firstSeparationWall, 1 } };
                        }

                        startWallJoint =
                          m_Parent.Prototype.TryGetWallJoint(insertion, 1, out joints)
                            ? joints.ToDictionary(o => o.Key, o => o.Value)
                            : new Dictionary<Wall, int> { { insertion, 1 } };
                        commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                    }

                    // Walls that met the separation wall's End are detached from it and reattached
                    // to the tail piece's End, which the tail inherited when it was copied from
                    // the separation wall.
                    if(m_Parent.Prototype.TryGetWallJoint(separation, 2, out var separationJoint)) {
                        startWallJoint = new Dictionary<Wall, int>();
                        foreach(var wall in separationJoint) {
                            if(wall.Key != separation) {
                                startWallJoint.Add(wall.Key, wall.Value);
                            }
                        }

                        endWallJoint = new Dictionary<Wall, int>();
                        endWallJoint.Add(separation, 2);
                        commands.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                        // Rebuilt rather than reused, so the removal and the addition commands
                        // each hold their own dictionary.
                        startWallJoint = new Dictionary<Wall, int>();
                        foreach(var wall in separationJoint) {
                            if(wall.Key != separation) {
                                startWallJoint.Add(wall.Key, wall.Value);
                            }
                        }

                        endWallJoint = new Dictionary<Wall, int>();
                        endWallJoint.Add(firstSeparationWall, 2);
                        commands.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype,
                          (startWallJoint, endWallJoint)));
                    }
                }
            }
        }

        // The commands come back in the order built: rename, add walls, change ends, then add or
        // remove joints.
        return commands;
    }
    #endregion
    #endregion
}
