/*
 * Workflow activity that decides at random whether a booking is free and writes the answer to its
 * FreeBooking output.
 */
using System;
using System.Activities;

namespace Chapter6.HelloWF
{
    public class FreeBookingPromotion : CodeActivity
    {
        public InArgument<string> BookingReference { get; set; }

        public OutArgument<bool> FreeBooking { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            Random r = new Random();

            // The upper bound is exclusive, so draws run from 1 to 100 and only one draw in a
            // hundred makes the booking free.
            if (r.Next(1, 101) == 100)
            {
                FreeBooking.Set(context, true);
            }
            else
            {
                FreeBooking.Set(context, false);
            }
        }
    }
}
