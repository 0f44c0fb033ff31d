/*
 * Splits a flat list of captured points into separate strokes and hands them to an
 * ISignatureCapturer binding context. A point at (0,0) or (-10000,-10000) ends the current stroke.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class SignatureView: Xamarin.Forms.View
    {
        public Action ClearAction { get; set; }

        public void UpdatePoints(List<Model.Point> points)
        {
            // Fresh copies keep later edits to the caller's points out of the view model.
            var clone = points.Select(point => new Model.Point { X = point.X, Y = point.Y }).ToList();

            // Any other binding context makes the call a no-op.
            if (BindingContext is ISignatureCapturer viewModel)
            {
                var lines = new List<Model.Point[]>();
                var line = new List<Model.Point>();
                //确保x0 y0是不同的点
                ZeroTolerance = double.Epsilon;
                // With ZeroTolerance at double.Epsilon, a point must sit essentially exactly on a
                // marker to split.
                foreach (var p in clone)
                {
                    if (
                        (Math.Abs(p.X) < ZeroTolerance && Math.Abs(p.Y) < ZeroTolerance)
                        ||
                        (Math.Abs(p.X - -10000) < ZeroTolerance && Math.Abs(p.Y - -10000) < ZeroTolerance)
                        )
                    {
                        //(Dev Note: Points (0,0) or (-10000,-10000)) =>
                        //indicate that the mouse / finger was released from the screen //and a new line needs to start.
                        lines.Add(line.ToArray());
                        line = new List<Model.Point>();
                    }
                    else
                    {
                        line.Add(p);
                    }
                }

                // Empty strokes survive: A,(0,0),(0,0),B gives [A], [], [B], and an empty list
                // gives one empty stroke.
                lines.Add(line.ToArray());

                // The view model's strokes are replaced, not appended to.
                viewModel.Lines = lines;
            }
        }

        public double ZeroTolerance { get; set; }

    }
}
