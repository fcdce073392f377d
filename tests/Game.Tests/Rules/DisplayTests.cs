/*
 * Checks DisplayController's fixed values for the screen the tests run on, and where an Aligner
 * puts its object against those edges.
 */
using App.Core.AlignManager;
using App.Core.DisplayManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class DisplayTests
    {
        [Fact]
        public void TheScreenGetsNormalArtAndDesignPixelsStayUnscaled()
        {
            Assert.Equal(DisplayController.DisplayType.Normal, DisplayController.CurrentDisplayType);
            // The older 1x names are the same type, so every caller's branch for it is taken.
            Assert.Equal(DisplayController.DisplayType.Hd, DisplayController.CurrentDisplayType);
            // Mult drops the fraction, so 7.9 gives 7, and a whole -45 comes back as it is;
            // FloatMult returns 0.7 unchanged, so design units are not scaled.
            Assert.Equal(7, DisplayController.Mult(7.9f));
            Assert.Equal(-45, DisplayController.Mult(-45f));
            Assert.Equal(0.7f, DisplayController.FloatMult(0.7f));
            // MinX -480 and MaxY 320 are the edges of a 960 × 640 screen centred on the origin.
            Assert.Equal(-480, DisplayController.MinX);
            Assert.Equal(320, DisplayController.MaxY);
            Assert.False(DisplayController.NeedVerticalLines());
        }

        [Fact]
        public void AlignerPutsItsObjectAtTheEdgeOrCentrePlusOffset()
        {
            // The aligner's controller is set up before any Aligner is positioned.
            AlignerController.Init();
            Aligner aligner = new GameObject("Aligned").AddComponent<Aligner>();
            aligner.transform.position = new Vector3(5, 5, 7);

            aligner.Horizontal = Aligner.HorizontalPosition.Right;
            aligner.Vertical = Aligner.VerticalPosition.Bottom;
            aligner.OffsetX = -10;
            aligner.OffsetY = 20;
            aligner.UpdatePosition();
            // Right edge 480 plus OffsetX -10 gives 470, and bottom edge -320 plus OffsetY 20
            // gives -300; z keeps its 7.
            Assert.Equal(new Vector3(470, -300, 7), aligner.transform.position);

            aligner.UpdatePosition(Position.Horizontal.Center, Position.Vertical.Top);
            // Centre 0 plus -10 gives -10, and top 320 plus 20 gives 340, so the stored offsets
            // still apply when positions are passed in.
            Assert.Equal(new Vector3(-10, 340, 7), aligner.transform.position);
        }
    }
}
