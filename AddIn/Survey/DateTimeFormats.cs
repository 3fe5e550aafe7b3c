/*
 * Date and time format choices taking implicit values from 0 in listed order, so dd_mm_yyyy_h_mm
 * is 0 and yyyy_mm_dd is 27; inserting or reordering members shifts every later value.
 */
namespace Teldetix.Survey
{
    public enum DateTimeFormats
    {
        dd_mm_yyyy_h_mm,
        dd_mm_yyyy_h_mm_ss,
        dd_mm_yyyy_h_mm_ss_00,
        dd_mm_yy,
        dd_mm_yyyy,
        dd_mm_h_mm,
        dd_mm_h_mm_ss,
        dd_mm_h_mm_ss_00,
        dd_mmm_yy,
        dd_mmm_yyyy,
        dd_mmm_yyyy_h_mm,
        dd_mmm_yyyy_h_mm_ss,
        dd_mmm_yyyy_h_mm_ss_00,
        ddd,
        dddd,
        h_mm,
        h_mm_ss,
        h_mm_ss_00,
        mm_dd_yy,
        mm_dd_yyyy,
        mmm_yy,
        mmm_yyyy,
        mmm,
        mmmm,
        yy_dd_mm,
        yyyy_dd_mm,
        yy_mm_dd,
        yyyy_mm_dd
    }
}
