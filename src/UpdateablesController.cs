/*
 * Keeps IUpdateable objects in three lists, one per AutoUpdateMode, and drives them from
 * coroutines on this component: one pass each frame after Update, one after each physics step, and
 * one at end of frame. Awake fills the lists from the inspector array, OnEnable marks updating as
 * started, and OnDisable stops every coroutine. Only RefreshActiveUpdatesState starts coroutines;
 * it starts one when its list becomes non-empty and stops it when the list empties, and every add
 * or remove calls it. Each pass calls UpdateLogic on entries whose IsEnabled and IsManuallyUpdated
 * are both true; optional delegates can veto or follow the normal and physics passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Selvevo.Core;
using Selvevo.CharacterSystem;

/// <summary>
/// 
/// UpdateablesController class - interface that automatically updates managed objects that implement IUpdateable
/// interface in their LogicUpdate method, based on their behaviour preference (normal update / physics update / wait for end of frame execution)
/// 
/// </summary>
public class UpdateablesController : MonoBehaviour
{
    /// <summary>
    /// Only components implementing IUpdateable are meant to go here; Init skips any other
    /// component type, as it skips empty and destroyed slots.
    /// </summary>
    [AllowOnlyComponentOfType(typeof(IUpdateable))]
    public Component[] updateableComponents;

    /// <summary>
    /// A null handle means that pass is not running; RefreshActiveUpdatesState relies on this to
    /// avoid starting a second coroutine for the same list.
    /// </summary>
    protected Coroutine normalUpdateCoroutine;

    protected Coroutine physicsUpdateCoroutine;

    protected Coroutine endOfFrameUpdateCoroutine;
    /// <summary>
    /// Returning false skips the whole normal pass for that frame, including onAfterNormalUpdate.
    /// With several handlers attached, only the last handler's return value counts.
    /// </summary>
    public Func<UpdateablesController, bool> onBeforeNormalUpdate;
    public Action<UpdateablesController> onAfterNormalUpdate;

    /// <summary>
    /// Same veto and follow-up hooks for the physics pass; the end-of-frame pass has none.
    /// </summary>
    public Func<UpdateablesController, bool> onBeforePhysicsUpdate;
    public Action<UpdateablesController> onAfterPhysicsUpdate;

    /// <summary>
    /// Set by OnEnable and cleared by OnDisable or RemoveAllUpdateables. While it is false, adds
    /// and removes only edit the lists and no coroutine starts.
    /// </summary>
    protected bool isUpdateStarted = false;

    /// <summary>
    /// List order is call order within each pass.
    /// </summary>
    protected List<IUpdateable> normalUpdateablesList = new List<IUpdateable>();

    protected List<IUpdateable> physicsUpdateablesList = new List<IUpdateable>();

    protected List<IUpdateable> endOfFrameUpdateablesList = new List<IUpdateable>();

    /// <summary>
    /// Unity runs Awake before OnEnable on the same component, so the lists are filled before
    /// StartUpdateLogic first checks them.
    /// </summary>
    protected void Awake()
    {
        this.Init();
    }

    protected void Start()
    {
        
    }

    protected void OnEnable()
    {
        this.StartUpdateLogic();
    }

    protected void OnDisable()
    {
        this.StopUpdateLogic();
    }

    /// <summary>
    /// Appends every inspector component to the mode lists; an entry registered before is moved
    /// to the end of its list rather than registered twice.
    /// </summary>
    public void Init()
    {
        // A null array simply leaves the lists as they are.
        if (this.updateableComponents != null)
        {
            for (int i = 0; i < this.updateableComponents.Length; i++)
            {
                if (this.updateableComponents[i] != null && this.updateableComponents[i] is IUpdateable updateable)
                {
                    this.RemoveUpdateable(updateable);
                    this.AddUpdateable(updateable);
                }
            }
        }
    }

    /// <summary>
    /// Each count is the list length, including entries that are currently skipped for being
    /// disabled.
    /// </summary>
    public int NumNormalUpdateItems
    {
        get
        {
            return this.normalUpdateablesList.Count;
        }
    }

    /// <summary>
    /// Counts the physics list, whose pass follows each fixed update.
    /// </summary>
    public int NumFixedUpdateItems
    {
        get
        {
            return this.physicsUpdateablesList.Count;
        }
    }

    public int NumEndOfFrameUpdateItems
    {
        get
        {
            return this.endOfFrameUpdateablesList.Count;
        }
    }
    
    /// <summary>
    /// Rebuilds the inspector array from every IUpdateable on this GameObject and flags each one as
    /// manually updated, even in edit mode. The runtime lists are filled only while playing.
    /// </summary>
    [ContextMenu("Setup All Updateables")]
    public void InitWithGameObjectUpdateables()
    {
        IUpdateable[] gameObjUpdateables = this.GetComponents<IUpdateable>();

        this.updateableComponents = new Component[gameObjUpdateables.Length];

        for (int i = 0; i < gameObjUpdateables.Length; i++)
        {
            this.updateableComponents[i] = gameObjUpdateables[i] as Component;
            gameObjUpdateables[i].IsManuallyUpdated = true;
        }

        if (Application.isPlaying)
            this.Init();
    }

    /// <summary>
    /// Stopping clears isUpdateStarted, so updateables added afterwards do not run until the
    /// component is disabled and enabled again. The array must not be null here. The
    /// IsManuallyUpdated flag is reset only for array entries; entries added by code are dropped
    /// from the lists with their flag left as it was.
    /// </summary>
    [ContextMenu("Remove All Updateables")]
    public void RemoveAllUpdateables()
    {
        this.StopUpdateLogic();

        for (int i = 0; i < this.updateableComponents.Length; i++)
        {
            if (this.updateableComponents[i] != null)
            {
                (this.updateableComponents[i] as IUpdateable).IsManuallyUpdated = false;
            }
        }

        this.updateableComponents = new Component[0];

        this.normalUpdateablesList.Clear();
        this.physicsUpdateablesList.Clear();
        this.endOfFrameUpdateablesList.Clear();
    }

    /// <summary>
    /// No duplicate check is made: adding the same object twice runs it twice per pass. A mode
    /// outside the three listed ones sets the flag but joins no list.
    /// </summary>
    public void AddUpdateable(IUpdateable updateable)
    {
        updateable.IsManuallyUpdated = true;

        if (updateable.AutoUpdateMode == LogicUpdateMode.NormalUpdate)
        {
            this.normalUpdateablesList.Add(updateable);
        }
        else if (updateable.AutoUpdateMode == LogicUpdateMode.PhysicsUpdate)
        {
            this.physicsUpdateablesList.Add(updateable);
        }
        else if (updateable.AutoUpdateMode == LogicUpdateMode.WaitForEndOfFrame)
        {
            this.endOfFrameUpdateablesList.Add(updateable);
        }

        this.RefreshActiveUpdatesState();
    }

    /// <summary>
    /// index must lie between 0 and the target list's count, or List.Insert throws. Example: with
    /// the list [A, B], inserting C at 1 gives [A, C, B], so C runs before B.
    /// </summary>
    public void InsertUpdateableAt(int index, IUpdateable updateable)
    {
        updateable.IsManuallyUpdated = true;

        if (updateable.AutoUpdateMode == LogicUpdateMode.NormalUpdate)
        {
            this.normalUpdateablesList.Insert(index, updateable);
        }
        else if (updateable.AutoUpdateMode == LogicUpdateMode.PhysicsUpdate)
        {
            this.physicsUpdateablesList.Insert(index, updateable);
        }
        else if (updateable.AutoUpdateMode == LogicUpdateMode.WaitForEndOfFrame)
        {
            this.endOfFrameUpdateablesList.Insert(index, updateable);
        }

        this.RefreshActiveUpdatesState();
    }

    /// <summary>
    /// Only the list matching the entry's current AutoUpdateMode is searched, and only the first
    /// matching entry is removed. IsManuallyUpdated is left unchanged.
    /// </summary>
    public bool RemoveUpdateable(IUpdateable updateable)
    {
        bool result = false;

        switch(updateable.AutoUpdateMode)
        {
            case LogicUpdateMode.NormalUpdate:
                result = this.normalUpdateablesList.Remove(updateable);
                break;
            case LogicUpdateMode.PhysicsUpdate:
                result = this.physicsUpdateablesList.Remove(updateable);
                break;
            case LogicUpdateMode.WaitForEndOfFrame:
                result = this.endOfFrameUpdateablesList.Remove(updateable);
                break;
        }

        // Refreshing only after an actual removal avoids touching the coroutines when nothing
        // changed.
        if (result)
            this.RefreshActiveUpdatesState();

        return result;
    }

    /// <summary>
    /// An index outside the chosen list throws from List.RemoveAt; the removed entry's
    /// IsManuallyUpdated flag is not reset.
    /// </summary>
    public void RemoveUpdateableAt(int index, LogicUpdateMode updateMode)
    {
        switch (updateMode)
        {
            case LogicUpdateMode.NormalUpdate:
                this.normalUpdateablesList.RemoveAt(index);
                break;
            case LogicUpdateMode.PhysicsUpdate:
                this.physicsUpdateablesList.RemoveAt(index);
                break;
            case LogicUpdateMode.WaitForEndOfFrame:
                this.endOfFrameUpdateablesList.RemoveAt(index);
                break;
        }

        this.RefreshActiveUpdatesState();
    }

    /// <summary>
    /// Example: when the normal list drops from 1 entry to 0, its coroutine is stopped and its
    /// handle nulled; the next add starts a fresh one. Nothing happens while the component is
    /// disabled or before OnEnable.
    /// </summary>
    public void RefreshActiveUpdatesState()
    {
        if (!this.enabled || !this.isUpdateStarted)
        {
            return;
        }

        if (this.normalUpdateablesList.Count > 0 && this.normalUpdateCoroutine == null)
        {
            this.normalUpdateCoroutine = this.StartCoroutine(this.UpdateCoroutine());
        }
        else if (this.normalUpdateablesList.Count == 0 && this.normalUpdateCoroutine != null)
        {
            this.StopCoroutine(this.normalUpdateCoroutine);
            this.normalUpdateCoroutine = null;
        }

        if (this.physicsUpdateablesList.Count > 0 && this.physicsUpdateCoroutine == null)
        {
            this.physicsUpdateCoroutine = this.StartCoroutine(this.FixedUpdateCoroutine());
        }
        else if (this.physicsUpdateablesList.Count == 0 && this.physicsUpdateCoroutine != null)
        {
            this.StopCoroutine(this.physicsUpdateCoroutine);
            this.physicsUpdateCoroutine = null;
        }

        if (this.endOfFrameUpdateablesList.Count > 0 && this.endOfFrameUpdateCoroutine == null)
        {
            this.endOfFrameUpdateCoroutine = this.StartCoroutine(this.EndOfFrameUpdateCoroutine());
        }
        else if (this.endOfFrameUpdateablesList.Count == 0 && this.endOfFrameUpdateCoroutine != null)
        {
            this.StopCoroutine(this.endOfFrameUpdateCoroutine);
            this.endOfFrameUpdateCoroutine = null;
        }
    }

    /// <summary>
    /// Sets the flag before refreshing, since RefreshActiveUpdatesState returns early while the
    /// flag is false.
    /// </summary>
    protected void StartUpdateLogic()
    {
        this.isUpdateStarted = true;
        this.RefreshActiveUpdatesState();
    }

    /// <summary>
    /// Stops all three passes without emptying the lists, so the next OnEnable resumes the same
    /// entries.
    /// </summary>
    protected void StopUpdateLogic()
    {
        this.isUpdateStarted = false;

        if (this.normalUpdateCoroutine != null)
        {
            this.StopCoroutine(this.normalUpdateCoroutine);
            this.normalUpdateCoroutine = null;
        }

        if (this.physicsUpdateCoroutine != null)
        {
            this.StopCoroutine(this.physicsUpdateCoroutine);
            this.physicsUpdateCoroutine = null;
        }

        if (this.endOfFrameUpdateCoroutine != null)
        {
            this.StopCoroutine(this.endOfFrameUpdateCoroutine);
            this.endOfFrameUpdateCoroutine = null;
        }
    }

    /// <summary>
    /// Yields before the first pass, so the first call comes on the frame after the coroutine
    /// starts. Count is re-read on each step, so an entry appended during the pass also runs in
    /// that same pass.
    /// </summary>
    protected IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return null;

            // return false in custom delegate to skip update
            if (this.onBeforeNormalUpdate != null)
            {
                if (!this.onBeforeNormalUpdate(this))
                    continue;
            }

            for (int i = 0; i < this.normalUpdateablesList.Count; i++)
            {
                IUpdateable updateable = this.normalUpdateablesList[i];

                // Disabled or unflagged entries stay in the list and are skipped, not removed.
                if (updateable.IsEnabled && updateable.IsManuallyUpdated)
                {
                    updateable.UpdateLogic();
                }
            }

            this.onAfterNormalUpdate?.Invoke(this);
        }
    }

    /// <summary>
    /// Resumes after each physics step, so this pass can run zero or several times in one rendered
    /// frame; the wait object is created once and reused.
    /// </summary>
    protected IEnumerator FixedUpdateCoroutine()
    {
        WaitForFixedUpdate waitFixedUpdate = new WaitForFixedUpdate();

        while (true)
        {
            yield return waitFixedUpdate;

            // return false in custom delegate to skip update
            if (this.onBeforePhysicsUpdate != null)
            {
                if (!this.onBeforePhysicsUpdate(this))
                    continue;
            }

            for (int i = 0; i < this.physicsUpdateablesList.Count; i++)
            {
                IUpdateable updateable = this.physicsUpdateablesList[i];

                if (updateable.IsEnabled && updateable.IsManuallyUpdated)
                {
                    updateable.UpdateLogic();
                }
            }

            this.onAfterPhysicsUpdate?.Invoke(this);
        }
    }

    /// <summary>
    /// Resumes after the frame has been rendered; it has no before or after delegates, and its list
    /// is walked like the others.
    /// </summary>
    protected IEnumerator EndOfFrameUpdateCoroutine()
    {
        WaitForEndOfFrame waitEndOfFrame = new WaitForEndOfFrame();

        while (true)
        {
            yield return waitEndOfFrame;

            for (int i = 0; i < this.endOfFrameUpdateablesList.Count; i++)
            {
                IUpdateable updateable = this.endOfFrameUpdateablesList[i];

                if (updateable.IsEnabled && updateable.IsManuallyUpdated)
                {
                    updateable.UpdateLogic();
                }
            }
        }
    }
}
