/*
 * Draws and animates the mosaic puzzle grid. The constructor builds a cell renderer for each grid
 * coordinate, a frame for each even row and column, and a progress renderer for each colour slot.
 * It also builds a background and a border line every fifth row and column. OnUpdate advances one
 * shared clock that drives eased centre movement, grid shake, per-cell wave shifts and a diagonal
 * specular sweep, and it recolours sprites only when MosaicEyeController reports a changed colour
 * version. The Refresh methods read LevelProgress and choose what each cell shows by gameplay
 * mode, while ShowResult runs a two-phase end-of-level zoom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UtilsLib;
using InterfacesLib;
using CategoryTheoryLib;
using GuiLib;
using DataBaseLib;
using StateMachineDataLib;

namespace MosaicStateLib {
  /// <summary>
  /// Acts as the grid's IRender. Callers create it once per level, call OnUpdate every frame, and
  /// call Destroy when they are done.
  /// </summary>
  public class MosaicGridManager
    : IRender {
    /// <summary>
    /// Spacing used by GenerateCross: a border line is placed at each row or column index divisible
    /// by 5, so a 15-row grid gets lines at rows 0, 5 and 10.
    /// </summary>
    private const int CrossStep = 5;
    /// <summary>
    /// Length of one specular cycle in the same units as the elapse values summed into Time; each
    /// cell flashes once per cycle.
    /// </summary>
    public const float ColorSpecularPeriod = 20;
    /// <summary>
    /// Delay added per step of row plus column, so the flash moves across the grid diagonally: cell
    /// (2,3) flashes 1.0 later than cell (0,0).
    /// </summary>
    private const float SpecularCoordTimeShift = 0.2f;
    /// <summary>
    /// Length of a single cell's flash within each cycle; GetColorSpeculatAlpha divides by it to
    /// turn elapsed time into 0..1 progress.
    /// </summary>
    private const float SpecularLength = 1f;
    private const bool EnableCompletedIcon = false;

    private readonly IStateMachineStpSmLoc StateMachine;
    private readonly ResourceReferenceManager ResourceReferenceManager;
    private readonly SettingsManager SettingsManager;
    private readonly LateSettingsManager LateSettingsManager;
    private readonly MosaicSceneHierarchy MosaicSceneHierarchy;
    private readonly MosaicEyeController MosaicEyeController;
    private readonly LevelData LevelData;
    private readonly LevelProgress LevelProgress;
    /// <summary>
    /// One renderer per grid coordinate, indexed the same way as LevelProgress and LevelData cell
    /// arrays.
    /// </summary>
    private readonly Array2<LevelGrid, MosaicCellRender> CellRender;
    /// <summary>
    /// Holds frames only for even row indices, as the constructor skips odd ones; ColumnFrame
    /// follows the same rule.
    /// </summary>
    private readonly List<LineFrame> RowFrame;
    private readonly List<LineFrame> ColumnFrame;
    private readonly Array1<LevelRow, LineCompletedIcon> RowCompletedIcon;
    private readonly Array1<LevelColumn, LineCompletedIcon> ColumnCompletedIcon;
    private readonly PaletteData PaletteData;
    /// <summary>
    /// Baseline scale that the ShowResult target scales are multiplied from.
    /// </summary>
    private readonly float CenterStartScale;
    private readonly LineSpecular LineSpecular;
    private readonly MosaicFonRender MosaicFonRender;

    private readonly List<SpriteRenderer> TotalSpriteRendererList = new List<SpriteRenderer>();
    /// <summary>
    /// Filled by GenerateCross and recoloured in OnUpdate whenever BorderVersionColor changes.
    /// </summary>
    private readonly List<SpriteRenderer> BorderSpriteRendererList = new List<SpriteRenderer>();
    /// <summary>
    /// Receives both the bright and the dark sprite of each cross, so a line colour change reaches
    /// whichever variant is active.
    /// </summary>
    public readonly List<SpriteRenderer> CrossSpriteRendererList = new List<SpriteRenderer>();
    /// <summary>
    /// RefreshDarkTheme activates the objects in this list and deactivates those in
    /// DarkGameObjectList, or the reverse, depending on the theme setting.
    /// </summary>
    public readonly List<GameObject> BrightGameObjectList = new List<GameObject>();
    public readonly List<GameObject> DarkGameObjectList = new List<GameObject>();

    /// <summary>
    /// One renderer per colour slot, sized from ColorProgressList so that each slot index matches a
    /// ColorProgress entry.
    /// </summary>
    private readonly Array1<LevelColorSlot, ColorProgressRender> ColorProgressRender;

    /// <summary>
    /// Stores the dependencies, then sets the initial centre transform and builds the child
    /// renderers. The background gets its initial theme, and the border lines are created last.
    /// </summary>
    public MosaicGridManager(
      ResourceReferenceManager resourceReferenceManager,
      IStateMachineGf stateMachineGf,
      IStateMachineStpSmLoc stateMachine,
      SettingsManager settingsManager,
      LateSettingsManager lateSettingsManager,
      MosaicSceneHierarchy mosaicSceneHierarchy,
      LevelData levelData,
      LevelProgress levelProgress,
      PaletteData paletteData,
      MosaicEyeController mosaicEyeController
      ) {
      this.StateMachine = stateMachine;
      this.SettingsManager = settingsManager;
      this.LateSettingsManager = lateSettingsManager;
      this.ResourceReferenceManager = resourceReferenceManager;
      this.MosaicEyeController = mosaicEyeController;
      this.MosaicSceneHierarchy = mosaicSceneHierarchy;
      this.PaletteData = paletteData;
      this.LevelData = levelData;
      this.LevelProgress = levelProgress;

      // CenterPosition and CenterScale are initialised where they are declared, and field
      // initialisers run before the constructor body, so Set here works on existing objects.
      this.CenterPosition.Set(GetStartCenterPosition(this.LevelData));

      this.CenterStartScale = GetStartCenterScale();

      this.CenterScale.Set(RenderHelper.FloatToScale(this.CenterStartScale));
      this.LineSpecular = new LineSpecular(this.MosaicSceneHierarchy, this.LevelData);

      // Each cell renderer is parented under the grid transform, so the shake offsets applied to
      // that transform move all cells together.
      CellRender = new Array2<LevelGrid, MosaicCellRender>(LevelData.LevelGrid);
      foreach (var index in CellRender.TraverseIndex()) {
        CellRender[index] = new MosaicCellRender(
          resourceReferenceManager, 
          index, 
          mosaicEyeController,
          this.MosaicSceneHierarchy.GridGameObjectTransform,
          stateMachine);
      };

      this.RowFrame = new List<LineFrame>();
      // With 10 rows this loop creates frames for rows 0, 2, 4, 6 and 8.
      foreach (var i in Helper.Traverse(LevelData.LevelGrid.LevelRow.Count)) {
        if (i % 2 == 0) {
          this.RowFrame.Add(new LineFrame(
            LineType.Row,
            i,
            this.MosaicSceneHierarchy.GridGameObjectTransform,
            this.MosaicEyeController));
        }
      }

      this.ColumnFrame = new List<LineFrame>();
      foreach (var i in Helper.Traverse(LevelData.LevelGrid.LevelColumn.Count)) {
        if (i % 2 == 0) {
          this.ColumnFrame.Add(new LineFrame(
            LineType.Column,
            i,
            this.MosaicSceneHierarchy.GridGameObjectTransform,
            this.MosaicEyeController));
        }
      }

      this.ColorProgressRender = new Array1<LevelColorSlot, ColorProgressRender>(this.LevelProgress.ColorProgressList.SetInfo);
      foreach (var index in this.ColorProgressRender.TraverseIndex()) {
        // Each colour slot is mapped through ColorCrystalArray to a palette slot before its colour
        // is looked up; every colour lookup in this class uses the same two steps.
        var crystalIndex = LevelData.ColorCrystalArray.Get(index);
        var color = PaletteData.GetColor(crystalIndex);
        this.ColorProgressRender[index] = new ColorProgressRender(mosaicEyeController, levelProgress.ColorProgressList.Get(index), this.MosaicSceneHierarchy.GridGameObjectTransform, color);
      };

      this.MosaicFonRender = new MosaicFonRender(
        this.MosaicSceneHierarchy.GridGameObjectTransform,
        LevelData, 
        this.MosaicEyeController);
      // Applies the theme setting at build time; later changes only take effect through
      // RefreshDarkTheme.
      this.MosaicFonRender.SetDarkFon(lateSettingsManager.DarkTheme.Value);
      this.GenerateCross();
    }

    /// <summary>
    /// Set by Destroy so that a second call does nothing.
    /// </summary>
    public bool Destroyed { get; private set; } = false;

    /// <summary>
    /// The x offset is 0 for 10 columns, -0.1 for 15 columns and 0 for any other count. The y
    /// offset is 0.2 for 10 rows and -1.1 for any other count. A 15x15 grid therefore starts at
    /// (-0.1, -1.1, 0).
    /// </summary>
    private static Vector3 GetStartCenterPosition(LevelData levelData) {
      float x = levelData.LevelGrid.ColumnCount == 10 ? 0f : levelData.LevelGrid.ColumnCount == 15 ? -0.1f : 0;
      float y = levelData.LevelGrid.RowCount == 10 ? 0.2f : -1.1f;
      return new Vector3(x, y, 0);
    }
    
    /// <summary>
    /// Always returns 1, so every ShowResult scale is computed relative to 1.
    /// </summary>
    private static float GetStartCenterScale() {
      return 1;
    }

    /// <summary>
    /// Asks each colour's progress renderer to build its group renderers.
    /// </summary>
    public void GenerateGroupRender() {
      foreach (var colorProgressRender in this.ColorProgressRender) {
        colorProgressRender.GenerateGroupRender();
      }
    }

    /// <summary>
    /// Instantiates the prefab under the grid transform. The prefab is expected to have children
    /// named "Bright" and "Dark"; both are recorded for theme switching and line recolouring.
    /// </summary>
    private void CreateCross(string prefabName, Vector3 position, Vector3 scale) {
      var gameObject = RenderHelper.CreateGameObject(prefabName);
      gameObject.transform.SetParent(this.MosaicSceneHierarchy.GridGameObjectTransform);
      gameObject.transform.localPosition = position;
      gameObject.transform.localScale = scale;
      var bright = RenderHelper.GetChild(gameObject, "Bright");
      var dark = RenderHelper.GetChild(gameObject, "Dark");
      this.BrightGameObjectList.Add(bright);
      this.DarkGameObjectList.Add(dark);
      this.CrossSpriteRendererList.Add(bright.GetComponent<SpriteRenderer>());
      this.CrossSpriteRendererList.Add(dark.GetComponent<SpriteRenderer>());
    }

    /// <summary>
    /// Places a horizontal border at each row index divisible by CrossStep and a vertical border at
    /// each such column index. Their sprites are added to BorderSpriteRendererList so OnUpdate can
    /// recolour them.
    /// </summary>
    private void GenerateCross() {
      var rowCrossCount = this.LevelData.LevelGrid.RowCount / CrossStep;
      var columnCrossCount = this.LevelData.LevelGrid.ColumnCount / CrossStep;
      foreach (var i in Helper.Traverse(this.LevelData.LevelGrid.RowCount)) {
        if (i % CrossStep == 0) {
          var prefabName = "Gameplay/BorderLineHorisontalPref";
          var border = RenderHelper.CreateGameObject(prefabName);
          border.transform.SetParent(this.MosaicSceneHierarchy.GridGameObjectTransform);
          // The row coordinate i - 0.5 puts the line half a cell before row i, and the depth of
          // 1.5 is shared with the vertical lines.
          border.transform.localPosition = GridHelper.ToVector3Local(i - 0.5f, this.LevelData.LevelGrid.ColumnCount - 0.4f, 1.5f);
          border.transform.localScale = RenderHelper.FloatToScale(1f);
          var borderSpriteRenderer = border.GetComponent<SpriteRenderer>();
          // The line length is the column count plus 4.8, so a 10-column grid gets 14.8.
          borderSpriteRenderer.size = GridHelper.GetSizeByColumn(4.8f + this.LevelData.LevelGrid.ColumnCount, 11);
          this.BorderSpriteRendererList.Add(border.GetComponent<SpriteRenderer>());
        }
      }
      foreach (var i in Helper.Traverse(this.LevelData.LevelGrid.ColumnCount)) {
        if (i % CrossStep == 0) {
          var prefabName = "Gameplay/BorderLineVerticalPref";
          var border = RenderHelper.CreateGameObject(prefabName);
          border.transform.SetParent(this.MosaicSceneHierarchy.GridGameObjectTransform);
          border.transform.localPosition = GridHelper.ToVector3Local(this.LevelData.LevelGrid.RowCount - 0.4f, -0.5f + i, 1.5f);
          var borderSpriteRenderer = border.GetComponent<SpriteRenderer>();
          // The extra length is 3.7 for a 10-row grid and 3.3 otherwise, so 15 rows give a length
          // of 18.3.
          borderSpriteRenderer.size = GridHelper.GetSizeByRow(12, (this.LevelData.LevelGrid.RowCount == 10 ? 3.7f : 3.3f) + this.LevelData.LevelGrid.RowCount);
          border.transform.localScale = RenderHelper.FloatToScale(1f);
          this.BorderSpriteRendererList.Add(border.GetComponent<SpriteRenderer>());
        }
      }
    }

    /// <summary>
    /// Computes shift = (row + column) * 0.2 and local time = Mod(Time - shift, 20), then divides
    /// by SpecularLength. Progress above 1 gives zero alpha; otherwise the result is
    /// Impulse(progress). At Time 3, cell (5,5) has shift 2 and progress 1, so it sits at the end
    /// of its flash, while cell (0,0) has progress 3 and returns 0.
    /// </summary>
    private float GetColorSpeculatAlpha(Index2<LevelGrid> coord) {
      var speculatShift = (coord.Value1 + coord.Value2) * SpecularCoordTimeShift;
      var locaTime = Helper.Mod(this.Time - speculatShift, ColorSpecularPeriod);
      var progress = locaTime / SpecularLength;
      if (progress > 1) {
        return 0f;
      } else {
        return Helper.Impulse(progress);
      }
    }

    /// <summary>
    /// Sum of every elapse passed to OnUpdate. The specular sweep, the shake and each cell's
    /// OnUpdate all read it.
    /// </summary>
    private float Time = 0;

    /// <summary>
    /// Eased value. IsChanged tells OnUpdate whether the grid centre has to be written to the scene
    /// this frame.
    /// </summary>
    private readonly MoveableVector3 CenterPosition = new MoveableVector3();

    private readonly MoveableVector3 CenterScale = new MoveableVector3();

    /// <summary>
    /// Runs once per frame in this order: clock and eased values, then the scene centre, colour
    /// updates, shake, cells, colour progress renderers, and finally the ageing of position
    /// modifiers.
    /// </summary>
    public void OnUpdate(float elapse) {
      this.Time += elapse;
      this.CenterPosition.OnUpdate(elapse);
      this.CenterScale.OnUpdate(elapse);

      this.LineSpecular.OnUpdate(elapse);
      this.MosaicFonRender.OnUpdate(elapse);

      // The transform is written only when something moved. Both flags are then reset so that the
      // next frame's check sees only that frame's movement.
      if (this.CenterScale.IsChanged || this.CenterPosition.IsChanged) {
        this.MosaicSceneHierarchy.SetGridCenterGameObjectPosition(this.CenterPosition.Current, this.CenterScale.Current);
      }
      this.CenterPosition.ResetChanged();
      this.CenterScale.ResetChanged();

      // Each colour version is read only when it reports a change, so unchanged colours cost
      // nothing per frame.
      if (this.MosaicEyeController.LineColorVersion.Changed) {
        var color = this.MosaicEyeController.LineColorVersion.CurrentValue;
        foreach (var crossSpiteRenderer in this.CrossSpriteRendererList) {
          crossSpiteRenderer.color = color;
        }
      }
      if (this.MosaicEyeController.TotalVersionColor.Changed) {
        var color = this.MosaicEyeController.TotalVersionColor.CurrentValue;
        foreach (var totalSpriteRenderer in this.TotalSpriteRendererList) {
          totalSpriteRenderer.color = color;
        }
      }
      if (this.MosaicEyeController.BorderVersionColor.Changed) {
        var color = this.MosaicEyeController.BorderVersionColor.CurrentValue;
        foreach (var borderSpriteRenderer in this.BorderSpriteRendererList) {
          borderSpriteRenderer.color = color;
        }
        foreach (var rowFrame in this.RowFrame) {
          rowFrame.SetColor(this.MosaicEyeController.BorderVersionColor.CurrentValue);
        }
        foreach (var columnFrame in this.ColumnFrame) {
          columnFrame.SetColor(this.MosaicEyeController.BorderVersionColor.CurrentValue);
        }
      }

      GridShakeAnimator.OnUpdate(elapse);
      // While the shake runs, the grid is offset from GridConer. On the finishing frame it is set
      // back exactly to GridConer, so no leftover offset remains.
      if (GridShakeAnimator.InProgress) {
        var shift = GetShakeShift(Time, GridShakeAnimator.Progress);
        if (GridShakeAnimator.Finished) {
          this.MosaicSceneHierarchy.GridGameObjectTransform.localPosition =
            this.MosaicSceneHierarchy.GridConer;
        } else {
          this.MosaicSceneHierarchy.GridGameObjectTransform.localPosition =
            this.MosaicSceneHierarchy.GridConer + shift;
        }
      }

      // Each cell gets the summed displacement of all active position modifiers for its
      // coordinate.
      foreach (var cellNamed in this.CellRender.TraverseWithSetIndex()) {
        var mosaicCellRender = cellNamed.Object;
        mosaicCellRender.OnUpdate(
          this.Time,
          elapse,
          this.GetCellPositionShift(mosaicCellRender.CellCoord));

        // The specular alpha is updated only while TotalVisible is fully on; otherwise cells keep
        // their last specular value.
        if (this.MosaicEyeController.TotalVisible.IsOne()) {
          mosaicCellRender.SetColorSpecularAlpha(
            this.GetColorSpeculatAlpha(cellNamed.Index));
        }
      }

      foreach (var colorProgressRender in this.ColorProgressRender) {
        colorProgressRender.OnUpdate(elapse);
      }

      foreach (var positionModificator in this.PositionModificatorList) {
        positionModificator.OnUpdate(elapse);
      }
      // Expired modifiers are removed after the foreach has finished, because changing the list
      // during a foreach over it would throw.
      this.PositionModificatorList.RemoveAll(p => p.TimeExired());
    }

    /// <summary>
    /// Adds up GetShift from every active modifier for the cell. With no modifiers the result is
    /// (0, 0).
    /// </summary>
    private Vector2 GetCellPositionShift(Index2<LevelGrid> cellCoord) {
      var result = new Vector2(0, 0);
      foreach (var positionModificator in this.PositionModificatorList) {
        result += positionModificator.GetShift(cellCoord) ;
      }
      return result;
    }

    /// <summary>
    /// Releases each cell renderer; the Destroyed flag makes repeat calls no-ops.
    /// </summary>
    public void Destroy() {
      if (!Destroyed) {
        foreach (var cellRender in CellRender) {
          cellRender.Destroy();
        }
        Destroyed = true;
      }
    }

    /// <summary>
    /// Same sequence as RefreshColorProgressRender, except that every cell is set empty instead of
    /// being redrawn from progress.
    /// </summary>
    public void RefreshClear() {
      RefreshLine();
      RefreshCellsClear();
      RefreshColor();
      RefreshLineCompleteIcon();
    }

    private void RefreshLineCompleteIcon() {
    }

    /// <summary>
    /// Shows only the selected colour's line renderers, then redraws all cells without animation or
    /// sound and re-tints the eye controller.
    /// </summary>
    public void RefreshColorProgressRender() {
      this.RefreshLine();
      this.RefreshCells();
      this.RefreshColor();
      this.RefreshLineCompleteIcon();
    }


    /// <summary>
    /// Easy (monochrome) mode shows no selected colour. Other modes tint with the selected slot's palette
    /// colour.
    /// </summary>
    private void RefreshColor() {
      if (this.LevelProgress.GameplayMode == GameplayMode.Easy) {
        this.MosaicEyeController.SetMonochrome();
      } else {
        // SelectedColorIndex is a colour slot, so it is mapped through ColorCrystalArray before
        // the palette lookup.
        var paletteSlot = this.LevelData.ColorCrystalArray.Get(this.LevelProgress.SelectedColorIndex);
        var color = this.PaletteData.GetColor(paletteSlot);
        this.MosaicEyeController.SetColor(color);
      }
    }

    private void RefreshLine() {
      foreach (var colorProgressRender in this.ColorProgressRender) {
        // Exactly the progress renderer whose ColorIndex equals the selected colour is made
        // visible; all others are hidden.
        colorProgressRender.SetVisible(CompareHelper.IsEqual(colorProgressRender.ColorProgress.ColorIndex, this.LevelProgress.SelectedColorIndex));
      }
    }

    private void RefreshCellClear(Index2<LevelGrid> cellCoord) {
      var mosaicCellRender = this.CellRender.Get(cellCoord);
      mosaicCellRender.SetEmpty();
    }

    /// <summary>
    /// Zen mode draws only cells opened in the zen layer, using zen colours. Other modes
    /// draw any cell opened in either layer, using the filtered visual colour.
    /// </summary>
    public void RefreshCrystalIndex() {
      if (this.LevelProgress.GameplayMode == GameplayMode.Zen) {
        foreach (var coord in this.CellRender.TraverseIndex()) {
          if (this.LevelProgress.ZenCellOpened.Get(coord)) {
            var mosaicCellRender = this.CellRender.Get(coord);
            var colorIndex = this.LevelProgress.ZenColor.Get(coord);
            var paletteSlot = this.LevelData.ColorCrystalArray.Get(colorIndex);
            // This is a bulk redraw, so animation and sound are both off.
            mosaicCellRender.SetColor(paletteSlot, false, false, this.PaletteData.GetColor(paletteSlot));
          }
        }
      } else {
        foreach (var coord in this.CellRender.TraverseIndex()) {
          if (!this.LevelProgress.CellOpened.Get(coord) && !this.LevelProgress.ZenCellOpened.Get(coord)) {
            // Такие клетки не нужно отображать, так как они не перекрашиваются.
            continue;
          }
          var mosaicCellRender = this.CellRender.Get(coord);
          var colorIndex = this.LevelProgress.LevelDataFilter.GetColorVisual(coord);
          var paletteSlot = this.LevelData.ColorCrystalArray.Get(colorIndex);
          mosaicCellRender.SetColor(paletteSlot, false, false, this.PaletteData.GetColor(paletteSlot));
        }
      }
    }

    /// <summary>
    /// Dots are drawn only on cells that are not opened. Only Zen mode can mark a dot as
    /// fixed.
    /// </summary>
    public void RefreshDotIndex() {
      // This method only sets dots. Cells without a dot in the selected colour's layer are left as
      // they are, so it does not clear dots that have been removed.
      if (this.LevelProgress.GameplayMode == GameplayMode.Zen) {
        foreach (var cellCoord in this.CellRender.TraverseIndex()) {
          // Reads the dot layer of the selected colour only; the dots of other colours are not
          // shown.
          if (this.LevelProgress.ColorProgressList[this.LevelProgress.SelectedColorIndex].ZenCellDot.Get(cellCoord)) {
            if (!this.LevelProgress.ZenCellOpened[cellCoord]) {
              var mosaicCellRender = this.CellRender.Get(cellCoord);
              var hardDot = this.LevelProgress.ColorProgressList[this.LevelProgress.SelectedColorIndex].ZenCellDotFixed.Get(cellCoord);
              mosaicCellRender.SetDot(hardDot, false, false);
            }
          }
        }
      } else {
        foreach (var cellCoord in this.CellRender.TraverseIndex()) {
          if (this.LevelProgress.ColorProgressList[this.LevelProgress.SelectedColorIndex].CellDot.Get(cellCoord)) {
            if (!this.LevelProgress.CellOpened[cellCoord]) {
              var mosaicCellRender = this.CellRender.Get(cellCoord);
              mosaicCellRender.SetDot(false, false, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// Outside Zen mode the precedence is opened colour, then mistake, then dot, then empty.
    /// Only the selected colour's marks are shown.
    /// </summary>
    public void RefreshCell(
      Index2<LevelGrid> cellCoord,
      bool animation,
      bool playSound) {
      var mosaicCellRender = this.CellRender.Get(cellCoord);
      // In Zen mode the order is zen-opened colour, then dot, then empty. Mistake marks are not
      // consulted in this branch.
      if (this.LevelProgress.GameplayMode == GameplayMode.Zen) {
        // Для режима Zen задачей отделить сгенерированное визуальное состояние, от результата пользователя.
        if (this.LevelProgress.ZenCellOpened.Get(cellCoord)) {
          var zenColorIndex = this.LevelProgress.ZenColor.Get(cellCoord);
          var paletteSlot = this.LevelData.ColorCrystalArray.Get(zenColorIndex);
          mosaicCellRender.SetColor(paletteSlot, animation, playSound, this.PaletteData.GetColor(paletteSlot));
        } else if (this.LevelProgress.ColorProgressList.Get(this.LevelProgress.SelectedColorIndex).ZenCellDot.Get(cellCoord)) {
          var hardDot = this.LevelProgress.ColorProgressList.Get(this.LevelProgress.SelectedColorIndex).ZenCellDotFixed.Get(cellCoord);
          mosaicCellRender.SetDot(hardDot, animation, playSound);
        } else {
          mosaicCellRender.SetEmpty();
        }
      } else {
        if (this.LevelProgress.CellOpened.Get(cellCoord)) {
          // Opened cells use the colour from LevelDataFilter's visual view rather than
          // LevelData.CellColor directly.
          var colorVisualIndex = this.LevelProgress.LevelDataFilter.GetColorVisual(cellCoord);
          var paletteSlot = this.LevelData.ColorCrystalArray.Get(colorVisualIndex);
          mosaicCellRender.SetColor(paletteSlot, animation, playSound, this.PaletteData.GetColor(paletteSlot));
        } 
		else if (this.LevelProgress.ColorProgressList.Get(this.LevelProgress.SelectedColorIndex).CellMistake.Get(cellCoord)) {
          mosaicCellRender.SetDotMistake(animation);
        }
		else if (this.LevelProgress.ColorProgressList.Get(this.LevelProgress.SelectedColorIndex).CellDot.Get(cellCoord)) {
          mosaicCellRender.SetDot(false, animation, playSound);
        } else {
          mosaicCellRender.SetEmpty();
        }
      }
    }

    /// <summary>
    /// Empties every cell, then refreshes the line progress indicators so they match the cleared
    /// grid.
    /// </summary>
    private void RefreshCellsClear() {
      foreach (var mosaicCellRender in this.CellRender) {
        var cellCoord = mosaicCellRender.CellCoord;
        this.RefreshCellClear(cellCoord);
      }
      this.RefreshColorProgress();
    }

    /// <summary>
    /// Redraws every cell from progress without animation or sound, then refreshes all line
    /// progress indicators.
    /// </summary>
    public void RefreshCells() {
      foreach (var mosaicCellRender in this.CellRender) {
        var cellCoord = mosaicCellRender.CellCoord;
        this.RefreshCell(cellCoord, false, false);
      }
      this.RefreshColorProgress();
    }

    public void RefreshColorProgress() {
      foreach (var colorProgressRender in this.ColorProgressRender) {
        this.Refresh(colorProgressRender);
      }
    }

    /// <summary>
    /// Refreshes each row and each column progress render of the given colour.
    /// </summary>
    public void Refresh(ColorProgressRender colorProgressRender) {
      foreach (var lineProgressRender in colorProgressRender.RowProgressRender) {
        lineProgressRender.Refresh();
      }
      foreach (var lineProgressRender in colorProgressRender.ColumnProgressRender) {
        lineProgressRender.Refresh();
      }
    }

    /// <summary>
    /// Adds a modifier centred on cellCoord. It shifts cells through GetCellPositionShift until
    /// TimeExired reports true. Any type other than Wave or Impact throws.
    /// </summary>
    public void AddWave(Index2<LevelGrid> cellCoord, float amplitude, PositionModificatorType positionModificatorType) {
      switch (positionModificatorType) {
        case PositionModificatorType.Wave:
          this.PositionModificatorList.Add(new WavePositionModificator(amplitude, cellCoord));
          break;
        case PositionModificatorType.Impact:
          this.PositionModificatorList.Add(new ImpactPositionModificator(amplitude, cellCoord));
          break;
        default:
          throw new Exception();
      }
    }

    public readonly List<PositionModificator> PositionModificatorList = new List<PositionModificator>();

    /// <summary>
    /// Drives the shake. While InProgress is true, its Progress scales the offset that
    /// GetShakeShift returns.
    /// </summary>
    private readonly SimpleAnimator GridShakeAnimator = new SimpleAnimator(1);

    public void AddGridShake() {
      this.GridShakeAnimator.Start();
    }

    /// <summary>
    /// Offsets by 0.03 sine waves at different rates on x (45) and y (60), multiplied by 1 -
    /// progress. At progress 0.5 each axis reaches at most 0.015, and at progress 1 the offset is
    /// zero.
    /// </summary>
    private static Vector3 GetShakeShift(float time, float progress) {
      return new Vector3(
        0.03f * Mathf.Sin(time * 45),
        0.03f * Mathf.Sin(time * 60),
        0) * (1 - progress);
    }

    public void ShowGrid() {
      this.MosaicEyeController.TotalVisible.Set(true);
      this.MosaicEyeController.BorderVisible.Set(true);
    }

    /// <summary>
    /// Phase 1 reveals the solution and zooms the grid to the centre; phase 2 shrinks it towards
    /// the upper left. Any other phase only hides the line specular.
    /// </summary>
    public void ShowResult(
      int phase,
      bool openBonus) {
      this.LineSpecular.SetVisible(false);
      switch (phase) {
        case 1:
          if (openBonus) {
            this.StateMachine.PlayMusic(MusicType.GameComplete);
          } else {
            this.StateMachine.PlayMusic(MusicType.LevelComplete);
          }
          foreach (var mosaicCellRender in this.CellRender) {
            // Colours come from LevelData.CellColor, the level's own picture, not from the
            // player's progress. Cells the player never opened are therefore shown too.
            var cellVisualColorIndex = this.LevelData.CellColor[mosaicCellRender.CellCoord];
            if (GameplayHelper.IsEmptyColor(cellVisualColorIndex)) {
              mosaicCellRender.HideDotIfNeed();
            } else {
              var paletteSlot = this.LevelData.ColorCrystalArray[cellVisualColorIndex];
              mosaicCellRender.ShowColorIfNeed(paletteSlot, this.PaletteData.GetColor(paletteSlot));
            }
          }
          // Scales the grid so its rows fill a fixed height: 10 rows give 1.8 and 15 rows give
          // 1.2, reached over 0.5 with cosine easing.
          var endScale = this.CenterStartScale * 18 / this.LevelProgress.LevelData.LevelGrid.RowCount;
          this.CenterScale.MoveWithConstTime(RenderHelper.FloatToScale(endScale), 0.5f, Helper.Cos, false);
          this.CenterPosition.MoveWithConstTime(new Vector3(0, 0, 0), 0.5f, Helper.Cos, false);
          this.MosaicEyeController.BorderVisible.Set(false);
          this.MosaicFonRender.Show();
          break;
        case 2:
          var endPositionX = -4.35f;
          var endPositionY = 1.9f;
          // Computes a row-based and a column-based fit, and the uniform scale ends up as the
          // smaller of the two. With 10 rows and 15 columns, widthScale is 0.85 and heightScale is
          // about 0.787, so fixScale is about 0.926 and the scale becomes about 0.787.
          var widthScale = (this.CenterStartScale * 8.5f / this.LevelProgress.LevelData.LevelGrid.RowCount);
          var heightScale = (this.CenterStartScale * 11.8f / this.LevelProgress.LevelData.LevelGrid.ColumnCount);
          var fixScale = widthScale > heightScale ? heightScale / widthScale : 1;
          this.CenterScale.MoveWithConstTime(new Vector3(widthScale * fixScale, widthScale * fixScale, 1), 1f, Helper.Cos, false);
          this.CenterPosition.MoveWithConstTime(new Vector3(endPositionX, endPositionY, 0), 1f, Helper.Cos, false);
          this.MosaicEyeController.BorderVisible.Set(false);
          // The background is scaled from the row count, with x 1.4 times y, and divided by
          // fixScale so it keeps the same size relative to the shrunken grid.
          this.MosaicFonRender.MoveScale(
            new Vector2(
              this.LevelProgress.LevelData.LevelGrid.RowCount * 68f / 256 * 1.4f / fixScale,  // (290f - 22) / 237f = 68f / 256
              this.LevelProgress.LevelData.LevelGrid.RowCount * 68f / 256 / fixScale),
            1,
            Helper.Cos);
          break;
      }
    }

    /// <summary>
    /// Refreshes the group's renderer, then starts the completion specular on Count consecutive
    /// cells of its row or column, beginning at TruePosition. Always returns null.
    /// </summary>
    public IFxObject SetGroupCompletion(GroupProgress groupProgress) {
      var groupProgressRender = this.Find(groupProgress);
      groupProgressRender.Refresh();
      LineCellInfo lineCellInfo = null;
      if (groupProgress.LineType == LineType.Row) {
        // LineCellInfo turns a position along the line into a grid coordinate, so the same loop
        // below serves both rows and columns.
        lineCellInfo = new RowCellInfo(new Index1<LevelRow>(groupProgress.LineIndex), this.LevelProgress.SelectedColorIndex, this.LevelProgress);
      } else {
        lineCellInfo = new ColumnCellInfo(new Index1<LevelColumn>(groupProgress.LineIndex), this.LevelProgress.SelectedColorIndex, this.LevelProgress);
      }
      foreach (var index in Helper.Traverse(groupProgress.Count)) {
        var cellCoord = lineCellInfo.GetCellCoord(groupProgress.TruePosition + index);
        this.CellRender[cellCoord].StartGroupCompletionSpecular();
      }
      return null;
    }

    public void RemoveGroupCompletion(GroupProgress groupProgress) {
      var groupProgressRender = this.Find(groupProgress);
      groupProgressRender.Refresh();
    }

    /// <summary>
    /// Searches each colour's renderers in slot order and returns the first match. Throws if no
    /// colour renders the group.
    /// </summary>
    public GroupProgressRender Find(GroupProgress groupProgress) {
      foreach (var colorProgressRender in this.ColorProgressRender) {
        var result = colorProgressRender.Find(groupProgress);
        if (result != null) {
          return result;
        }
      }
      throw new Exception();
    }

    /// <summary>
    /// Creates a new effect object under the grid transform for each call; the caller receives it.
    /// </summary>
    public FigureFxObject SetFigureCompletion(FigureProgress figureProgress) {
      return new FigureFxObject(figureProgress, this.MosaicSceneHierarchy.GridGameObjectTransform);
    }

    public void ShowEmptyCell(Index2<LevelGrid> cellCoord, Vector2 shift, float timeout) {
      this.CellRender[cellCoord].ShowEmptyCell(shift, timeout);
    }

    /// <summary>
    /// Only hides the line specular; nothing else is changed.
    /// </summary>
    public void HideAllExectPicture() {
      this.LineSpecular.SetVisible(false);
    }

    public void ShowAll() {
      this.LineSpecular.SetVisible(true);
    }
    
    public void ShowLineSpecular() {
      this.LineSpecular.SetVisible(true);
    }

    /// <summary>
    /// Applies the current theme setting to the background and every cell. It activates either the
    /// bright or the dark child of each cross, never both.
    /// </summary>
    public void RefreshDarkTheme() {
      this.MosaicFonRender.SetDarkFon(LateSettingsManager.DarkTheme.Value);
      foreach (var mosaicCellRender in this.CellRender) {
        mosaicCellRender.SetTheme(LateSettingsManager.DarkTheme.Value);
      }
      foreach(var gameObject in this.BrightGameObjectList) {
        gameObject.SetActive(!LateSettingsManager.DarkTheme.Value);
      }
      foreach (var gameObject in this.DarkGameObjectList) {
        gameObject.SetActive(LateSettingsManager.DarkTheme.Value);
      }
    }

    public void SetLineCompletedIcon(LineType lineType, int index, ZenResult zenResult) { }
  }
}
