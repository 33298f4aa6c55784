/*
 * Checks the puzzle kinds of episodes 1 to 11. Each test builds a progress object from that
 * episode's shipped start settings and a seeded Random, and checks one legal move and one refused
 * move. It then solves the board only through the progress's own move methods and asserts
 * Complete. Array maps each tile (a RightCoord index) to the RealCoord cell it now occupies; Home
 * gives the cell the tile belongs on. SolveBySwaps serves every kind whose move exchanges two
 * tiles. TileAt turns a cell back into the tile standing on it, so the moves can be named by
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using PuzzleStateLib;
using UnityEngine;
using Xunit;
using Random = System.Random;

namespace Program.Tests
{
    /// <summary>
    /// The eleven puzzle kinds, each on the start settings PuzzleState reads for its episode from the
    /// shipped PuzzleTable, driven through its progress the way its controller drives it.
    /// </summary>
    public class PuzzleTests
    {
        /// <summary>
        /// Every shuffle in this class uses this one seed, so the Puzzle4 and Puzzle5 tests can
        /// rebuild or replay the same random draws to undo the shuffle.
        /// </summary>
        private const int Seed = 7;

        private static DataBase LoadDataBase()
        {
            return ShippedGame.DataBase();
        }

        /// <summary>
        /// Assert.IsType fails the test if the episode's settings are of another class; otherwise
        /// it returns them already cast to T.
        /// </summary>
        private static T Settings<T>(int episode) where T : StartSettings
        {
            return Assert.IsType<T>(LoadDataBase().GetPuzzleStartSetting(new Index1<EpisodeSet>(episode)));
        }

        /// <summary>
        /// A tile's home cell has the tile's own row and column, re-typed as a real coordinate.
        /// </summary>
        private static Index2<RealCoord> Home(Index2<RightCoord> tile)
        {
            return tile.ToOtherIndex<RealCoord>();
        }

        [Fact]
        public void EachEpisodeStartsThePuzzleOfItsTableRecord()
        {
            DataBase dataBase = LoadDataBase();
            foreach (int episode in Enumerable.Range(1, 14))
            {
                PuzzleTable table = dataBase.GetEpisode(new Index1<EpisodeSet>(episode)).GetPuzzleTable();
                StartSettings settings = dataBase.GetPuzzleStartSetting(new Index1<EpisodeSet>(episode));
                // Ties the settings class to the table's type number. For example, a PuzzleType of
                // 3 must give a Puzzle3StartSettings.
                Assert.Equal("Puzzle" + (int)table.PuzzleType + "StartSettings", settings.GetType().Name);
                // Row, column and the episode number stored in the settings must all match the
                // table record, compared as one tuple.
                Assert.Equal((table.PuzzleType, table.Row, table.Column, episode), (settings.PuzzleType, settings.Row, settings.Column, settings.LevelIndex.Value));
            }
            // Episode 2 deals 6 images, each to be matched 2 at a time.
            Assert.Equal((6, 2), (Settings<Puzzle2StartSettings>(2).ImageCount, Settings<Puzzle2StartSettings>(2).MatchCount));
            Assert.Equal(1, Settings<Puzzle4StartSettings>(4).Hole);
            Assert.True(Settings<Puzzle11StartSettings>(11).Full);
        }

        /// <summary>
        /// Puts every tile home by transpositions: the tile's cell and its home cell are exchanged
        /// along a path of allowed swaps and back, which leaves every other tile in place.
        /// </summary>
        private static void SolveBySwaps(Array2<RightCoord, Index2<RealCoord>> array, Func<Index2<RealCoord>, Index2<RealCoord>, bool> canSwap, Action<Index2<RealCoord>, Index2<RealCoord>> swap)
        {
            // These are the cells the search may step onto: every tile's home cell.
            List<Index2<RealCoord>> cells = array.TraverseIndex().Select(Home).ToList();
            // The tiles are taken in traversal order, and each is placed once.
            foreach (Index2<RightCoord> tile in array.TraverseIndex().ToList())
            {
                // The start cell maps to itself. This marks it as visited and lets the path walk
                // below stop there.
                var previous = new Dictionary<Index2<RealCoord>, Index2<RealCoord>> { [array[tile]] = array[tile] };
                var queue = new Queue<Index2<RealCoord>>(new[] { array[tile] });
                // A breadth-first search from the tile's current cell over allowed swaps, stopping
                // as soon as the home cell is reached. If home can't be reached, the queue runs
                // empty, Dequeue throws and the test fails.
                while (!previous.ContainsKey(Home(tile)))
                {
                    Index2<RealCoord> cell = queue.Dequeue();
                    foreach (Index2<RealCoord> next in cells.Where(c => !previous.ContainsKey(c) && canSwap(cell, c)))
                    {
                        previous[next] = cell;
                        queue.Enqueue(next);
                    }
                }
                // The path is rebuilt from home back to the tile's cell. A tile that is already
                // home gives a one-cell path, and neither swap loop runs.
                var path = new List<Index2<RealCoord>> { Home(tile) };
                while (path[0] != array[tile])
                {
                    path.Insert(0, previous[path[0]]);
                }
                // Forward swaps carry the tile along the path. Each tile they pass steps back one
                // cell, and the tile from the home cell ends one cell short of the start.
                for (int i = 1; i < path.Count; i++)
                {
                    swap(path[i - 1], path[i]);
                }
                // The backward swaps skip the last pair and restore the passed tiles. For a path
                // A, B, C: the swaps (A,B) and (B,C) are followed by (A,B) again. The net effect
                // is that A's tile ends on C, C's tile ends on A, and B is unchanged. A placed
                // tile sits on its own home, never on this tile's path ends, so it isn't
                // disturbed.
                for (int i = path.Count - 2; i > 0; i--)
                {
                    swap(path[i - 1], path[i]);
                }
            }
        }

        private static Index2<RightCoord> TileAt(Array2<RightCoord, Index2<RealCoord>> array, Index2<RealCoord> cell)
        {
            // FindIndex yields the tile whose cell equals the given one. Value assumes some tile
            // stands there.
            return array.FindIndex(real => real == cell).Value;
        }

        [Fact]
        public void Puzzle1SwapsAnyTwoSelectedTiles()
        {
            var progress = new Puzzle1Progress(new Random(Seed), Settings<Puzzle1StartSettings>(1));
            Assert.False(progress.IsComplete());

            Index2<RightCoord> first = progress.Array.TraverseIndex().First();
            Index2<RightCoord> last = progress.Array.TraverseIndex().Last();
            var (firstCell, lastCell) = (progress.Array[first], progress.Array[last]);
            // With nothing selected, no tile can be moved onto.
            Assert.False(progress.CanMove(last));
            progress.Select(first);
            Assert.True(progress.SelectedSame(first));
            Assert.False(progress.CanMove(first));
            Assert.True(progress.CanMove(last));
            // Moving onto another tile exchanges the two tiles' cells and clears the selection.
            progress.Move(last);
            Assert.Equal((lastCell, firstCell), (progress.Array[first], progress.Array[last]));
            Assert.True(progress.SelectedTileCoord.IsNothing);
            progress.Select(first);
            progress.Deselect();
            Assert.False(progress.CanMove(last));

            // Any pair may swap here, so every search path has at most two cells and each tile
            // goes home in one direct swap. The lambda looks up tiles by cell at call time,
            // because earlier swaps have moved them.
            SolveBySwaps(progress.Array, (a, b) => true, (a, b) =>
            {
                progress.Select(TileAt(progress.Array, a));
                Assert.True(progress.CanMove(TileAt(progress.Array, b)));
                progress.Move(TileAt(progress.Array, b));
            });
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle8SwapsOnlyTilesInOneRowOrColumn()
        {
            var progress = new Puzzle8Progress(new Random(Seed), Settings<Puzzle8StartSettings>(8));
            Assert.False(progress.IsComplete());

            // The corner (0,0) and (0,3) share row 0, while (1,1) shares neither its row nor its
            // column.
            Index2<RightCoord> corner = TileAt(progress.Array, new Index2<RealCoord>(0, 0));
            Index2<RightCoord> sameRow = TileAt(progress.Array, new Index2<RealCoord>(0, 3));
            Index2<RightCoord> elsewhere = TileAt(progress.Array, new Index2<RealCoord>(1, 1));
            progress.Select(corner);
            Assert.False(progress.CanMove(elsewhere));
            Assert.True(progress.CanMove(sameRow));
            progress.Move(sameRow);
            Assert.Equal((new Index2<RealCoord>(0, 3), new Index2<RealCoord>(0, 0)), (progress.Array[corner], progress.Array[sameRow]));

            // Swaps within a row or a column, so a path reaches home in at most two steps: along
            // the row, then down the column.
            SolveBySwaps(progress.Array, (a, b) => a.Row == b.Row || a.Column == b.Column, (a, b) =>
            {
                progress.Select(TileAt(progress.Array, a));
                Assert.True(progress.CanMove(TileAt(progress.Array, b)));
                progress.Move(TileAt(progress.Array, b));
            });
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle7And11SwapOnlyNeighbours()
        {
            var progress7 = new Puzzle7Progress(new Random(Seed), Settings<Puzzle7StartSettings>(7));
            var progress11 = new Puzzle11Progress(new Random(Seed), Settings<Puzzle11StartSettings>(11));
            Assert.False(progress7.IsComplete() || progress11.IsComplete());
            // Both kinds share the same checks. Their CanMove and Move take two cells, so they are
            // passed directly as the swap rule and the swap.
            foreach (var (array, canMove, move, complete) in new (Array2<RightCoord, Index2<RealCoord>>, Func<Index2<RealCoord>, Index2<RealCoord>, bool>, Action<Index2<RealCoord>, Index2<RealCoord>>, Func<bool>)[]
            {
                (progress7.Array, progress7.CanMove, (a, b) => progress7.Move(a, b), () => progress7.Complete),
                (progress11.Array, progress11.CanMove, (a, b) => progress11.Move(a, b), () => progress11.Complete),
            })
            {
                var (corner, right, diagonal) = (new Index2<RealCoord>(0, 0), new Index2<RealCoord>(0, 1), new Index2<RealCoord>(1, 1));
                var (cornerTile, rightTile) = (TileAt(array, corner), TileAt(array, right));
                Assert.False(canMove(corner, diagonal));
                // Assert.Throws needs exactly System.Exception, not a subclass, from the refused
                // diagonal move.
                Assert.Throws<Exception>(() => move(corner, diagonal));
                move(corner, right);
                Assert.Equal((right, corner), (array[cornerTile], array[rightTile]));

                SolveBySwaps(array, canMove, move);
                Assert.True(complete());
            }
        }

        [Fact]
        public void Puzzle9SwapsOnlyDiagonalNeighbours()
        {
            var progress = new Puzzle9Progress(new Random(Seed), Settings<Puzzle9StartSettings>(9));
            Assert.False(progress.IsComplete());

            // (1,1) is the corner's diagonal neighbour, and (0,1) is its side neighbour.
            var (corner, right, diagonal) = (new Index2<RealCoord>(0, 0), new Index2<RealCoord>(0, 1), new Index2<RealCoord>(1, 1));
            var (cornerTile, diagonalTile) = (TileAt(progress.Array, corner), TileAt(progress.Array, diagonal));
            Assert.False(progress.CanMove(corner, right));
            Assert.Throws<Exception>(() => progress.Move(corner, right));
            progress.Move(corner, diagonal);
            Assert.Equal((diagonal, corner), (progress.Array[cornerTile], progress.Array[diagonalTile]));

            // A diagonal step keeps row plus column odd or even. So the search can only reach home
            // if the shuffle left each tile on a cell of the same parity as its home.
            SolveBySwaps(progress.Array, progress.CanMove, (a, b) => progress.Move(a, b));
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle2OpensTilesAndKeepsOnlyMatchedGroups()
        {
            Puzzle2StartSettings settings = Settings<Puzzle2StartSettings>(2);
            var progress = new Puzzle2Progress(new Random(Seed), settings);
            Assert.False(progress.IsComplete());
            // Array holds each tile's image, so grouping by image gives the sets of tiles that
            // match one another.
            List<IGrouping<Index1<PuzzleImageSetInfo1>, Index2<RightCoord>>> groups = progress.Array.TraverseIndex().GroupBy(tile => progress.Array[tile]).ToList();
            Assert.All(groups, group => Assert.Equal(settings.MatchCount, group.Count()));

            Index2<RightCoord> first = groups[0].First();
            progress.Open(first);
            Assert.False(progress.CanOpen(first));
            Assert.Throws<Exception>(() => progress.Open(first));
            // Opening a tile of a different image closes both tiles again. Nothing stays open, and
            // the first tile isn't solved, so it can be opened again below.
            progress.Open(groups[1].First());
            Assert.Empty(progress.OpenedList);
            Assert.False(progress.Solved[first]);

            foreach (var group in groups)
            {
                foreach (Index2<RightCoord> tile in group)
                {
                    Assert.True(progress.CanOpen(tile));
                    progress.Open(tile);
                }
                Assert.All(group, tile => Assert.True(progress.Solved[tile]));
                // Complete turns true only once the last group is matched.
                Assert.Equal(group == groups.Last(), progress.Complete);
            }
        }

        [Fact]
        public void Puzzle3TurnsATileAQuarterPerClick()
        {
            var progress = new Puzzle3Progress(new Random(Seed), Settings<Puzzle3StartSettings>(3));
            Assert.False(progress.IsComplete());

            Index2<RightCoord> tile = progress.Array.TraverseIndex().First();
            // Array holds each tile's turn as a direction number, where 0 is the solved turn.
            int direction = progress.Array[tile];
            progress.Rotate(tile);
            // One click adds one turn, and the last direction wraps back to 0.
            Assert.Equal((direction + 1) % Puzzle3Progress.DirectionCount, progress.Array[tile]);

            foreach (Index2<RightCoord> each in progress.Array.TraverseIndex().ToList())
            {
                // The assert runs before each click, so Complete stays false while any tile is
                // still off 0.
                while (progress.Array[each] != 0)
                {
                    Assert.False(progress.Complete);
                    progress.Rotate(each);
                }
            }
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle4SlidesOnlyATileBesideAHoleIntoIt()
        {
            Puzzle4StartSettings settings = Settings<Puzzle4StartSettings>(4);
            var progress = new Puzzle4Progress(new Random(Seed), settings);
            Assert.False(progress.IsComplete());

            // HoleArray lists the hole cells. The episode has one hole, so Single applies.
            Index2<RealCoord> hole = progress.HoleArray.TraverseIndex().Select(index => progress.HoleArray[index]).Single();
            // This is the first on-board neighbour of the hole, tried in the order up, down, left,
            // right.
            Index2<RealCoord> beside = new[] { (-1, 0), (1, 0), (0, -1), (0, 1) }.Select(d => new Index2<RealCoord>(hole.Row + d.Item1, hole.Column + d.Item2)).First(progress.SetInfoReal.InRange);
            // A cell two steps from the hole, by row plus column distance, is never beside it.
            Index2<RealCoord> away = progress.SetInfoReal.First(cell => Math.Abs(cell.Row - hole.Row) + Math.Abs(cell.Column - hole.Column) == 2);
            Assert.False(progress.CanMove(away, hole));
            Assert.Throws<Exception>(() => progress.Move(away, hole));
            // Move goes from a tile's cell into a hole, so the hole itself can't be the source.
            Assert.False(progress.CanMove(hole, beside));
            Index2<RightCoord> tile = TileAt(progress.Array, beside);
            progress.Move(beside, hole);
            Assert.Equal(hole, progress.Array[tile]);
            // After the slide, the cell the tile left becomes the hole.
            Assert.True(progress.IsHole(beside));
            progress.Move(hole, beside);
            Assert.Equal(beside, progress.Array[tile]);

            // Undoes the shuffle: the same seed with one iteration fewer shows where the hole was
            // before each slide, and the hole is walked back there in a straight line.
            foreach (int iteration in Enumerable.Range(0, settings.Iteration).Reverse())
            {
                // This is the board after one fewer shuffle slide, so its hole cells show where
                // each hole stood before that slide.
                var before = new Puzzle4Progress(new Random(Seed), new Puzzle4StartSettings(settings.Hole, iteration, settings.Row, settings.Column, settings.LevelIndex));
                foreach (Index1<HoleSetInfo> index in progress.HoleArray.TraverseIndex())
                {
                    while (progress.HoleArray[index] != before.HoleArray[index])
                    {
                        Index2<RealCoord> from = progress.HoleArray[index], to = before.HoleArray[index];
                        // This slides the tile one step toward the target into the hole. For
                        // example, with the hole at (2,2) and the target at (2,0), the tile on
                        // (2,1) moves in, then the tile on (2,0) moves in.
                        progress.Move(new Index2<RealCoord>(from.Row + Math.Sign(to.Row - from.Row), from.Column + Math.Sign(to.Column - from.Column)), from);
                    }
                }
            }
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle5ShiftsAWholeLineRound()
        {
            Puzzle5StartSettings settings = Settings<Puzzle5StartSettings>(5);
            var progress = new Puzzle5Progress(new Random(Seed), settings);
            Assert.False(progress.IsComplete());

            var cell = new Index2<RealCoord>(1, 2);
            // GetList returns the tiles of the row through the cell, and only those tiles shift.
            List<Index2<RightCoord>> row = progress.GetList(cell, Puzzle5Progress.DragDirectionType.Horisontal).ToList();
            List<Index2<RealCoord>> cells = row.Select(tile => progress.Array[tile]).ToList();
            progress.Move(cell, Puzzle5Progress.DragDirectionType.Horisontal, new IndexDelta2<RealCoord>(0, 1), Vector3.zero);
            // A shift of one column moves each of those tiles right, and the last column wraps to
            // 0.
            Assert.Equal(cells.Select(c => new Index2<RealCoord>(c.Row, (c.Column + 1) % settings.Column)), row.Select(tile => progress.Array[tile]));
            progress.Move(cell, Puzzle5Progress.DragDirectionType.Horisontal, new IndexDelta2<RealCoord>(0, -1), Vector3.zero);
            Assert.Equal(cells, row.Select(tile => progress.Array[tile]));

            // Undoes the shuffle: the same seed replays its draws (a cell, then the rows its column
            // moved, then the columns its row moved), and the shifts are taken back in reverse.
            var replay = new Random(Seed);
            // Replaying the draws needs the cell list in the same order SetInfoReal gives the
            // shuffle.
            List<Index2<RealCoord>> board = progress.SetInfoReal.ToList();
            var shifts = Enumerable.Range(0, settings.Iteration).Select(i => (cell: board[replay.Next(board.Count)], rows: replay.Next(settings.Row), columns: replay.Next(settings.Column))).ToList();
            foreach (var shift in Enumerable.Reverse(shifts))
            {
                // The horizontal shift is undone before the vertical one, the reverse of the
                // shuffle's order for that cell.
                progress.Move(shift.cell, Puzzle5Progress.DragDirectionType.Horisontal, new IndexDelta2<RealCoord>(0, -shift.columns), Vector3.zero);
                progress.Move(shift.cell, Puzzle5Progress.DragDirectionType.Vertical, new IndexDelta2<RealCoord>(-shift.rows, 0), Vector3.zero);
            }
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle6MovesRunsOfColumnsAndRowsOnTheBoard()
        {
            var progress = new Puzzle6Progress(new Random(Seed), Settings<Puzzle6StartSettings>(6));
            Assert.False(progress.IsComplete());

            // ColumnArray holds the place each column now stands in. This finds the column at
            // place 0.
            Index1<RightColumn> leftmost = progress.ColumnArray.TraverseIndex().Single(column => progress.ColumnArray[column].Value == 0);
            // GetColumnList returns the run of columns dragged together with the given one.
            List<Index1<RightColumn>> run = progress.GetColumnList(new Index2<RightCoord>(0, leftmost.Value)).ToList();
            List<int> places = run.Select(column => progress.ColumnArray[column].Value).ToList();
            // This is the column just right of the run, the one the run will push past.
            Index1<RightColumn> displaced = progress.ColumnArray.TraverseIndex().Single(column => progress.ColumnArray[column].Value == run.Count);
            // A run at place 0 can't move left.
            Assert.False(progress.CanShiftColunm(run, -1));
            Assert.True(progress.CanShiftColunm(run, +1));
            progress.ShiftColumn(run, +1);
            // Each shift is followed by DetachColumn; the solving loops below do the same.
            progress.DetachColumn(run);
            // After shifting right, the run's places are one higher each, and the displaced column
            // has jumped to place 0.
            Assert.Equal(places.Select(place => place + 1), run.Select(column => progress.ColumnArray[column].Value));
            Assert.Equal(0, progress.ColumnArray[displaced].Value);

            // Each line in turn is dragged left or up one place at a time, until it reaches its own
            // place; the lines already placed are never moved again.
            foreach (Index1<RightColumn> column in progress.ColumnArray.TraverseIndex().ToList())
            {
                while (progress.ColumnArray[column].Value > column.Value)
                {
                    List<Index1<RightColumn>> columns = progress.GetColumnList(new Index2<RightCoord>(0, column.Value)).ToList();
                    Assert.True(progress.CanShiftColunm(columns, -1));
                    // The column's whole current run moves one place left, and the loop repeats
                    // until the column sits at its own index.
                    progress.ShiftColumn(columns, -1);
                    progress.DetachColumn(columns);
                }
            }
            foreach (Index1<RightRow> row in progress.RowArray.TraverseIndex().ToList())
            {
                while (progress.RowArray[row].Value > row.Value)
                {
                    Assert.False(progress.Complete);
                    // Rows are placed the same way, after all columns, and the board is only
                    // complete once the last row is in place.
                    List<Index1<RightRow>> rows = progress.GetRowList(new Index2<RightCoord>(row.Value, 0)).ToList();
                    Assert.True(progress.CanShiftRow(rows, -1));
                    progress.ShiftRow(rows, -1);
                    progress.DetachRow(rows);
                }
            }
            Assert.True(progress.Complete);
        }

        [Fact]
        public void Puzzle10LiftsATileAndDropsItOntoTheNearestColumnWithRoom()
        {
            var progress = new Puzzle10Progress(new Random(Seed), Settings<Puzzle10StartSettings>(10));
            Assert.False(progress.IsComplete());
            // Row 0 is the top; bottom is the lowest row.
            int bottom = progress.SetInfoReal.RowCount - 1;

            // FindIndex gives the tile on a cell, or nothing if the cell is empty.
            Assert.True(progress.FindIndex(new Index2<RealCoord>(0, 0)).IsNothing);
            Index2<RightCoord> lifted = progress.FindIndex(new Index2<RealCoord>(bottom, 0)).Value;
            Index2<RightCoord> above = progress.FindIndex(new Index2<RealCoord>(bottom - 1, 0)).Value;
            progress.StartDrag(lifted);
            // Lifting the bottom tile lets the tile above it fall into the freed cell.
            Assert.Equal(new Index2<RealCoord>(bottom, 0), progress.Array[above]);
            // Starting another drag while a tile is lifted throws.
            Assert.Throws<Exception>(() => progress.StartDrag(above));
            progress.EndDrag(new Index1<RealColumn>(1));
            // Dropped on column 1, the tile takes its top cell.
            Assert.Equal(new Index2<RealCoord>(0, 1), progress.Array[lifted]);
            Assert.False(progress.IsDrag());
            lifted = progress.FindIndex(new Index2<RealCoord>(bottom, 0)).Value;
            progress.StartDrag(lifted);
            progress.EndDrag(new Index1<RealColumn>(1));
            // Column 1 is then full, so the next tile dropped on it goes to the top of column 2
            // instead.
            Assert.Equal(new Index2<RealCoord>(0, 2), progress.Array[lifted]);

            // Each column is built from the bottom up: whatever stands on the next place is lifted
            // away to another column with room, then the tile of that place is dropped onto it.
            foreach (int column in Enumerable.Range(0, progress.SetInfoReal.ColumnCount))
            {
                // Places are filled from the bottom up, so a tile dropped into the column falls
                // onto the places already built. The loop stops above row 0.
                for (int row = bottom; row > 0; row--)
                {
                    var place = new Index2<RealCoord>(row, column);
                    // A wrong tile on the place is lifted and dropped onto another column whose
                    // top cell is still free.
                    while (progress.FindIndex(place).IsJust && progress.FindIndex(place).Value != place.ToOtherIndex<RightCoord>())
                    {
                        progress.StartDrag(progress.FindIndex(place).Value);
                        int other = Enumerable.Range(0, progress.SetInfoReal.ColumnCount).First(c => c != column && progress.FindIndex(new Index2<RealCoord>(0, c)).IsNothing);
                        progress.EndDrag(new Index1<RealColumn>(other));
                    }
                    if (progress.FindIndex(place).IsNothing)
                    {
                        // The tile whose index matches the place is lifted from wherever it stands
                        // and dropped into this column, where it falls onto the place.
                        progress.StartDrag(place.ToOtherIndex<RightCoord>());
                        progress.EndDrag(new Index1<RealColumn>(column));
                    }
                }
            }
            Assert.True(progress.Complete);
        }
    }
}
