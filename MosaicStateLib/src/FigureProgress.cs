/*
 * Splits the cells of one colour into connected figures, traces the outline of each as closed
 * loops of edges, and animates particles along those loops. FigureHelper.GenerateFigure groups
 * matching cells by neighbourhood. For each group, GetFigureCircuitList builds boundary edges,
 * links each edge to its successor through Next and cuts the links into FigureCircuit loops, and
 * the results become FigureProgress objects. FigureFxObject then puts one particle on every edge
 * and, on each animator cycle, slides it to the next edge, so the particles circulate along the
 * outlines.
 */
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class FigureCircuit
    {
        /// <summary>
        /// Edges in the order met by following Next, so consecutive entries are consecutive along
        /// one closed outline.
        /// </summary>
        public readonly List<FigureEdge> FigureEdgeList = new List<FigureEdge>();
    }

    public class FigureEdge
    {
        /// <summary>
        /// An edge is one outer side of a figure cell: ColorCellCoord lies inside the figure, and
        /// EmptyCellCoord is its neighbour across Direction, outside the figure.
        /// </summary>
        public FigureEdge(Index2<LevelGrid> colorCellCoord, Index2<LevelGrid> emptyCellCoord, Index1<DirectionSet> direction)
        {
            ColorCellCoord = colorCellCoord;
            EmptyCellCoord = emptyCellCoord;
            Direction = direction;
        }
        public readonly Index2<LevelGrid> ColorCellCoord;
        public readonly Index2<LevelGrid> EmptyCellCoord;
        public readonly Index1<DirectionSet> Direction;
        /// <summary>
        /// Successor along the same outline. GetFigureCircuitList assigns it, and FigureFxObject
        /// relies on it being set.
        /// </summary>
        public FigureEdge Next;
    }

    public class FigureFxObject:IFxObject
    {
        private readonly FigureProgress FigureProgress;

        private readonly List<Obj> ObjList = new List<Obj>();
        /// <summary>
        /// One cycle of this animator moves every particle from its edge to the next one; OnUpdate
        /// restarts it after each cycle.
        /// </summary>
        private readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.3f);

        private class Obj
        {
            public readonly GameObject GameObject;
            private readonly Renderer TrailRenderer;
            private readonly Renderer MainRenderer;
            private FigureEdge FigureEdge;

            public Obj(GameObject gameObject, FigureEdge figureEdge)
            {
                GameObject = gameObject;
                FigureEdge = figureEdge;
                TrailRenderer = RenderHelper.GetChild(GameObject, "Trail").GetComponent<Renderer>();
                MainRenderer = RenderHelper.GetChild(GameObject, "Main").GetComponent<Renderer>();
            }
            
            public void OnUpdate(float progress)
            {
                // v1 and v2 are the midpoints of the current and next edge, and each delta is half
                // a cell along that edge's Direction.Plus(1). The position mixes va and vb by
                // Helper.Trivial(progress). At progress 0, va equals v1, and at progress 1, vb
                // equals v2, so the particle leaves one edge's midpoint and ends on the next
                // one's.
                var v1 = (GridHelper.ToVector3Local(FigureEdge.EmptyCellCoord, 4.4f) + GridHelper.ToVector3Local(FigureEdge.ColorCellCoord, 4.4f)) / 2;
                var v1Delta = GridHelper.ToVector3Local(GameplayHelper.ToDelta<LevelGrid>(FigureEdge.Direction.Plus(1))) / 2;
                var v2 = (GridHelper.ToVector3Local(FigureEdge.Next.EmptyCellCoord, 4.4f) + GridHelper.ToVector3Local(FigureEdge.Next.ColorCellCoord, 4.4f)) / 2;
                var v2Delta = GridHelper.ToVector3Local(GameplayHelper.ToDelta<LevelGrid>(FigureEdge.Next.Direction.Plus(1))) / 2;
                var va = v1 + v1Delta * progress;
                var vb = v2 - v2Delta * (1 - progress);
                GameObject.transform.localPosition = RenderHelper.Interpolate(UtilsLib.Helper.Trivial(progress), va, vb);
            }

            /// <summary>
            /// Called after each finished cycle so that the next OnUpdate starts from the edge just
            /// reached.
            /// </summary>
            public void SwitchToNext()
            {
                FigureEdge = FigureEdge.Next;
            }

            public void SetAlpha(float alpha)
            {
                // The trail gets the full alpha and the main part half of it, both tinted
                // (255,130,0). For example, alpha 0.5 gives 127 and 63.
                TrailRenderer.material.SetColor("_TintColor", RenderHelper.Color(255, 130, 0, (int)(255 * alpha)));
                MainRenderer.material.SetColor("_TintColor", RenderHelper.Color(255, 130, 0, (int)(255 * alpha / 2)));
            }
        }
        public FigureFxObject(FigureProgress figureProgress, Transform gridGameObjectTransform)
        {
            FigureProgress = figureProgress;
            foreach (var figureCircuit in FigureProgress.FigureCircuitList)
            {
                foreach (var figureEdge in figureCircuit.FigureEdgeList)
                {
                    var createGameObject = RenderHelper.CreateGameObject("Gameplay/FigureParticlePref");
                    createGameObject.transform.SetParent(gridGameObjectTransform);
                    // Starts each particle on the midpoint between the edge's inside and outside
                    // cells, which is where Obj.OnUpdate begins at progress 0.
                    createGameObject.transform.localPosition = (GridHelper.ToVector3Local(figureEdge.EmptyCellCoord, 4.4f) + GridHelper.ToVector3Local(figureEdge.ColorCellCoord, 4.4f)) / 2;
                    createGameObject.transform.localScale = RenderHelper.FloatToScale(0.2f);
                    ObjList.Add(new Obj(createGameObject, figureEdge));
                }
            }
            MoveAnimator.Start();
        }
        
        public void OnUpdate(float elapse, float alpha)
        {
            MoveAnimator.OnUpdate(elapse);
            foreach (var obj in ObjList)
            {
                obj.OnUpdate(MoveAnimator.Progress);
                obj.SetAlpha(alpha);
            }
            // All particles switch together, so every edge keeps exactly one particle.
            if (MoveAnimator.Finished)
            {
                foreach (var obj in ObjList)
                {
                    obj.SwitchToNext();
                }
                MoveAnimator.Start();
            }
        }

        public void Destroy()
        {
            // Only the particle objects are destroyed; the FigureProgress is left untouched.
            foreach (var obj in ObjList)
            {
                RenderHelper.DestroyGameObject(obj.GameObject);
            }
        }
    }

    public static class FigureHelper
    {
        private class TempFigure
        {
            public readonly HashSet<Index2<LevelGrid>> CellCoordList = new HashSet<Index2<LevelGrid>>();
        }
        
        public static void GenerateFigure(this List<FigureProgress> result, ILevelDataFilter levelDataFilter, Index1<LevelColorSlot> colorIndex)
        {
            // Single pass over the level. Each cell of colorIndex joins the groups that contain
            // any of its in-range TraverseNear neighbours. When it touches several groups, they
            // are merged, so the cells of one connected figure end up together even if the scan
            // found its parts separately.
            var tempFigureList = new List<TempFigure>();
            foreach (var index in levelDataFilter.TraverseIndex())
            {
                var c = levelDataFilter.GetColorLogic(index);
                if (colorIndex == c)
                {
                    var nearList = GameplayHelper.TraverseNear(index).Where(levelDataFilter.InRange).ToList();
                    var findTempFigureSet = new HashSet<TempFigure>();
                    foreach (var tempFigure in tempFigureList)
                    {
                        if (nearList.Any(coord => tempFigure.CellCoordList.Contains(coord)))
                        {
                            findTempFigureSet.Add(tempFigure);
                        }
                    }
                    if (findTempFigureSet.Count == 0)
                    {
                        var tempFigure = new TempFigure();
                        tempFigure.CellCoordList.Add(index);
                        tempFigureList.Add(tempFigure);
                    }
                    else if (findTempFigureSet.Count == 1)
                    {
                        var tempFigure = findTempFigureSet.First();
                        tempFigure.CellCoordList.Add(index);
                    }
                    else if (findTempFigureSet.Count > 1)
                    {
                        // The first group of the set absorbs the others' cells, and the others are
                        // dropped from tempFigureList. Which group survives does not matter, since
                        // the union is the same.
                        var lispList = new LispList<TempFigure>(findTempFigureSet);
                        var tempFigure = lispList.GetHead(0);
                        foreach (var otherTempFigure in lispList.GetTail(0))
                        {
                            foreach (var coord in otherTempFigure.CellCoordList)
                            {
                                tempFigure.CellCoordList.Add(coord);
                            }
                            tempFigureList.Remove(otherTempFigure);
                        }
                        tempFigure.CellCoordList.Add(index);
                    }
                }
            }
            foreach (var tempFigure in tempFigureList)
            {
                var cellCoordList = tempFigure.CellCoordList;
                result.Add(new FigureProgress(colorIndex, cellCoordList, GetFigureCircuitList(cellCoordList)));
            }
        }

        public static List<FigureCircuit> GetFigureCircuitList(HashSet<Index2<LevelGrid>> cellCoordList)
        {
            var figureEdgeList = new List<FigureEdge>();
            // Every side of a cell whose neighbour is outside the figure becomes an edge. Two
            // adjacent cells give 6 edges, because their shared side is skipped on both.
            foreach (var cellCoord in cellCoordList)
            {
                foreach (var direction in SetInfoHelper.DirectionSet)
                {
                    var nextCellCoord = cellCoord.Plus(GameplayHelper.ToDelta<LevelGrid>(direction));
                    if (!cellCoordList.Contains(nextCellCoord))
                    {
                        figureEdgeList.Add(new FigureEdge(cellCoord, nextCellCoord, direction));
                    }
                }
            }
            
            
            foreach (var figureEdge in figureEdgeList)
            {
                // Direction.Plus(1) is the way the outline continues. If the diagonal cell coord1
                // is in the figure, the outline turns inward onto it with the direction rotated by
                // -1. Otherwise, if the side cell coord2 is in the figure, it runs straight with
                // the same direction. Failing both, it turns round the corner of the same cell
                // with the direction rotated by +1.
                var deltaOne = GameplayHelper.ToDelta<LevelGrid>(figureEdge.Direction);
                var deltaTwo = GameplayHelper.ToDelta<LevelGrid>(figureEdge.Direction.Plus(1));
                var coord1 = figureEdge.ColorCellCoord.Plus(deltaOne).Plus(deltaTwo);
                var coord2 = figureEdge.ColorCellCoord.Plus(deltaTwo);
                Index2<LevelGrid> nextCellCoord;
                Index1<DirectionSet> nextDirection;
                if (cellCoordList.Contains(coord1))
                {
                    nextCellCoord = coord1;
                    nextDirection = SetInfoHelper.DirectionSet.PlusCyclic(figureEdge.Direction, -1);
                }
                else if (cellCoordList.Contains(coord2))
                {
                    nextCellCoord = coord2;
                    nextDirection = figureEdge.Direction;
                }
                else
                {
                    // A lone cell takes this branch for all 4 of its edges, so they link into one
                    // loop of 4.
                    nextCellCoord = figureEdge.ColorCellCoord;
                    nextDirection = SetInfoHelper.DirectionSet.PlusCyclic(figureEdge.Direction, 1);
                }
                // First assumes a matching successor edge exists and throws
                // InvalidOperationException if none matches.
                var nextFigureEdge = figureEdgeList.First(coordDirection => coordDirection.ColorCellCoord == nextCellCoord && coordDirection.Direction == nextDirection);
                figureEdge.Next = nextFigureEdge;
            }

            var result = new List<FigureCircuit>();
            // Repeatedly takes any remaining edge and follows Next until it returns, removing
            // every visited edge. Each closed outline becomes one FigureCircuit, so one figure can
            // produce more than one circuit.
            while (figureEdgeList.Any())
            {
                var figureCircuit = new FigureCircuit();
                var figureEdge = figureEdgeList.First();
                figureCircuit.FigureEdgeList.Add(figureEdge);
                figureEdgeList.Remove(figureEdge);
                for (var fe = figureEdge.Next; fe != figureEdge; fe = fe.Next)
                {
                    figureCircuit.FigureEdgeList.Add(fe);
                    figureEdgeList.Remove(fe);
                }
                result.Add(figureCircuit);
            }

            return result;
        }
    }

    public class FigureProgress
    {
        public FigureProgress(Index1<LevelColorSlot> colorIndex, HashSet<Index2<LevelGrid>> cellCoordList, List<FigureCircuit> figureCircuitList)
        {
            ColorIndex = colorIndex;
            CellCoordList = cellCoordList;
            FigureCircuitList = figureCircuitList;
        }
        public readonly Index1<LevelColorSlot> ColorIndex;
        public readonly List<FigureCircuit> FigureCircuitList;
        public readonly HashSet<Index2<LevelGrid>> CellCoordList;
        /// <summary>
        /// Not set in this class; starts false.
        /// </summary>
        public bool Completed;
    }
}
