/*
 * Plays levels 1 to 3 through the Harness scripts. Each test boots with BootAt, so the game itself
 * loads the saved level. Level 1 is the cracked phone with glass and locked boards, level 2 the
 * watch with case, strap and rust, and level 3 the console with four screws and a back. Each test
 * replays the scripts up to the step it checks, then reads that step's objects through Piece by
 * task, sub-task and item index.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Levels 1 to 3, played through Main as the player starts it.
/// </summary>
public class LevelTests
{
    [Fact]
    public void ConsoleBackComesOffAndGoesBackOnWithTheTasksAnimations()
    {
        BootAt(3);
        Run(Start);
        Animator animator = ((GameBoyCtrl)Ctrl.itemCtrl).animator;
        // Starting level 3 plays TurnOver. The swap later plays TurnBack and the win plays End,
        // all on the same animator.
        Assert.Equal("TurnOver", animator.playingState);

        Run(FourScrews, ConsoleBackOff);

        ReplaceGameboyBackStep back = Piece<ReplaceGameboyBackStep>(0, 1);
        Assert.False(back.gameObject.activeSelf);

        // The console swap uses the same coordinates as level 0's Swap.
        Run(Swap);

        Assert.Equal("TurnBack", animator.playingState);

        Run(ConsoleBackOn);

        Assert.True(back.gameObject.activeSelf);
        Assert.Equal(0, back.transform.localPosition.x);

        // The four screws go back in with the same presses that took them out.
        Run(FourScrews, Win);

        Assert.Equal("End", animator.playingState);
        Assert.True(Active("WinUI"));
    }

    [Fact]
    public void GlassComesOffAndOnAndTheScreenIsRepaired()
    {
        BootAt(1);
        Run(Start, GlassOff);

        ReplaceGlassStep glass = Piece<ReplaceGlassStep>(0, 0);
        // The old glass hides and the new glass shows, but the screen material stays cracked until
        // the win.
        Assert.False(glass.oldGO.activeSelf);
        Assert.True(glass.newGO.activeSelf);
        Assert.Equal("ScreenCracked", Ctrl.itemCtrl.screenRender.material.name);

        Run(OldLocksOut, OldBoardOut, NewLocksIn, NewBoardIn, GlassOn);

        Assert.Equal(0, glass.newGO.transform.localPosition.z);
        // The new glass's Close animation is read at playing time 0, right as it starts.
        Assert.Equal("Close", glass.animatorNew.playingState);
        Assert.Equal(0, glass.animatorNew.playingTime);

        Run(Win);

        // The material becomes ScreenGood only after the 1.1-second wait in Win.
        Assert.Equal("ScreenGood", Ctrl.itemCtrl.screenRender.material.name);
        Assert.True(Active("WinUI"));
    }

    [Fact]
    public void LockedPartIsSwappedAfterItsLocks()
    {
        BootAt(1);
        Run(Start, GlassOff, OldLocksOut);

        ReplaceLockPhoneOldStep oldBoard = Piece<ReplaceLockPhoneOldStep>(1, 0, 0);
        // Each old lock is held for 80 frames and then hidden.
        Assert.All(oldBoard.locks, screw => Assert.False(screw.gameObject.activeSelf));

        Run(OldBoardOut, NewLocksIn, NewBoardIn);

        Assert.Null(oldBoard.transform.parent);
        ReplaceLockPhoneNewStep newBoard = Piece<ReplaceLockPhoneNewStep>(1, 0, 1);
        // Pressing each new lock switches it to the Unlocked material before the board can seat in
        // Old_1.
        Assert.All(newBoard.locks, screw => Assert.Equal("Unlocked", screw.render.material.name));
        Assert.Equal("Old_1", newBoard.transform.parent.name);
        Assert.Equal(2, Ctrl.curTaskIndex);
    }

    [Fact]
    public void RustIsScrubbedClean()
    {
        BootAt(2);
        Run(Start, Pry, Strap, Scrub);

        CleanStep rust = Piece<CleanStep>(2, 0);
        // Scrub traces a small square around (3, 3). Once enough is painted, the rust hides and
        // its collider turns off.
        Assert.False(rust.gameObject.activeSelf);
        Assert.False(rust.meshCollider.enabled);
        CleanPen pen = (CleanPen)rust.cleanPen;
        // GetTextureAlpha of the painted texture must exceed pen.end, the threshold that ends the
        // clean.
        Assert.True(pen.GetTextureAlpha(pen.colorTexture) > pen.end);
        Assert.Same(pen.colorTexture, rust.GetComponent<Renderer>().material.mainTexture);
        // Full-screen pointer movement is switched off once the clean ends.
        Assert.False(Ctrl.rayCtrl.isFullScreenMove);
    }

    [Fact]
    public void WatchIsPriedOpenAndClosesByItselfAtTheEnd()
    {
        BootAt(2);
        Run(Start);
        WatchOpenStep watchCase = Piece<WatchOpenStep>(0, 0);
        Assert.True(watchCase.pryGO.activeSelf);

        // A drag of only 0.5 along z, from -3 to -2.5, leaves the case shut. Pry drags 6, from -3
        // to 3.
        Run("press 0 -3", "drag 0 -2.5", "frames 20", "release");

        Assert.True(watchCase.pryGO.activeSelf);
        Assert.Equal(0, Ctrl.curTaskIndex);

        Run(Pry);

        Assert.False(watchCase.gameObject.activeSelf);
        Assert.Equal("WatchOpen", watchCase.animator.playingState);
        Assert.Equal(1, Ctrl.curTaskIndex);

        Run(Strap, Scrub);

        // After the rust is done, the case is shown again at zero local position for the closing
        // task.
        Assert.True(watchCase.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, watchCase.transform.localPosition);
        Assert.Equal(2, Ctrl.curTaskIndex);

        // Close only waits 0.6 seconds, so the case closes without input and task 2 ends.
        Run(Close, Win);

        Assert.Equal(3, Ctrl.curTaskIndex);
        Assert.True(Active("WinUI"));
    }

    [Fact]
    public void StrapIsSwapped()
    {
        BootAt(2);
        Run(Start, Pry, Strap);

        WatchStrapStep strap = Piece<WatchStrapStep>(1, 0);
        // Strap drags to x 12, waits 0.6 seconds and drags back to -12. Afterward the old strap
        // hides and the new one sits at local z 0.
        Assert.False(strap.oldGO.activeSelf);
        Assert.True(strap.newGO.activeSelf);
        Assert.Equal(0, strap.newGO.transform.localPosition.z);
        Assert.False(Active("Guide_8"));
        Assert.Equal(2, Ctrl.curTaskIndex);
    }

    [Fact]
    public void LockedPartCantBeDraggedBeforeAllItsLocksAreOut()
    {
        BootAt(1);
        Run(Start, GlassOff);
        // Only one of the two locks is taken out, so dragging the board leaves it in Old_1 at zero
        // offset.
        Run("press -0.5 0", "frames 80", "release");
        Run(OldBoardOut);

        ReplaceLockPhoneOldStep oldBoard = Piece<ReplaceLockPhoneOldStep>(1, 0, 0);
        Assert.Equal("Old_1", oldBoard.transform.parent.name);
        Assert.Equal(Vector3.zero, oldBoard.transform.localPosition);
    }

    [Fact]
    public void NewLockedPartWaitsForItsLocksAndForTheOldPart()
    {
        BootAt(1);
        // First boot places the new locks and board while the old board is still in. The second
        // boot removes the old board but never presses the new locks. Both times the new board
        // stays at Replace_1.
        Run(Start, GlassOff, NewLocksIn, NewBoardIn);

        ReplaceLockPhoneNewStep newBoard = Piece<ReplaceLockPhoneNewStep>(1, 0, 1);
        Assert.Equal("Replace_1", newBoard.transform.parent.name);

        BootAt(1);
        Run(Start, GlassOff, OldLocksOut, OldBoardOut, NewBoardIn);

        newBoard = Piece<ReplaceLockPhoneNewStep>(1, 0, 1);
        Assert.Equal("Replace_1", newBoard.transform.parent.name);
        Assert.Equal(Vector3.zero, newBoard.transform.localPosition);
    }

    [Fact]
    public void CleanPenEndsOnlyPastItsEndShareAndOnce()
    {
        BootAt(2);
        // The first four Scrub commands stop before the last drag and the release, so the rust
        // must still be there.
        Run(Start, Pry, Strap, Scrub.Take(4).ToArray());

        CleanStep rust = Piece<CleanStep>(2, 0);
        Assert.True(rust.gameObject.activeSelf);
        Assert.Equal(0, Ctrl.curSingleIndex);

        Run(Scrub.Skip(4).ToArray());

        Assert.False(rust.gameObject.activeSelf);
        // The rest of Scrub ends the clean: the single index moves to 1 and the finish count is
        // back at 0, showing it counted once.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { Ctrl.curTaskIndex, Ctrl.curSingleIndex, Ctrl.curFinishItemCount });
    }

    [Fact]
    public void DragTheWrongWayMovesNoGlass()
    {
        BootAt(1);
        Run(Start);
        // Dragging up, from z 0 to 2, is opposite to GlassOff's drag down to -2.
        Run("press 0 0", "drag 0 2", "frames 5", "release");

        ReplaceGlassStep glass = Piece<ReplaceGlassStep>(0, 0);
        // An empty playingState means the old glass animator never started.
        Assert.Equal("", glass.animatorOld.playingState);
        Assert.True(glass.oldGO.activeSelf);
        Assert.Equal(0, Ctrl.curTaskIndex);
    }
}
